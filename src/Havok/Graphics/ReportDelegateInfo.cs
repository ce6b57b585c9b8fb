/*
 * ReportDelegateInfo pairs an error-report delegate with a Thread and a Form; DelegateContainer
 * holds a shared static ArrayList, s_reportDelegates.
 */
using Microsoft.Win32;
using System.Threading;
using System.Windows.Forms;

namespace Havok.Graphics
{
    public class ReportDelegateInfo
    {
        public hkgErrorReportDelegate @delegate;
        public Thread owner;
        public Form form;
    }
}

public class DelegateContainer
{
    public static System.Collections.ArrayList s_reportDelegates;
}
