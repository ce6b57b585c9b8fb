/*
 * Callback that receives the renderer's error reports as text; ReportDelegateInfo holds one.
 */
namespace Havok.Graphics
{
    public delegate void hkgErrorReportDelegate(string message);
}
