/*
 * Presents a caller-supplied block of native memory as a seekable Stream without copying it. The
 * stream keeps a pointer, a length and a current position. Seek and the Position setter both clamp
 * the position into 0 to m_len. Dispose frees nothing, so keeping the memory alive and releasing
 * it stays with the caller.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace Havok.Graphics
{
    public partial class hkgRawStreamCLR : Stream
    {
        private unsafe byte* m_data;
        private int m_len;
        private int m_pos;

        /// <summary>
        /// The pointer and length are stored as given, without validation.
        /// </summary>
        public unsafe hkgRawStreamCLR(IntPtr origData, int len)
        {
            bool allSet = false;
            try
            {
                m_data = (byte*)origData.ToPointer();
                m_len = len;
                m_pos = 0;
                allSet = true;
            }
            finally
            {
                // If the try body throws, the half-built stream is disposed before the exception
                // leaves the constructor.
                if ( allSet==false)
                    this.Dispose(true);
            }
        }

        public unsafe hkgRawStreamCLR(byte* origData, int len)
        {
            bool allSet = false;
            try
            {
                m_data = origData;
                m_len = len;
                m_pos = 0;
                allSet = true;
            }
            finally
            {
                if ( allSet==false)
                    this.Dispose(true);
            }
        }

        private unsafe void Dispose_Helper()
        {
            
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            switch (origin)
            {
                case SeekOrigin.Begin:
                    {
                        // The cast drops the high bits of a long offset beyond int range.
                        m_pos = (int)(offset);
                        break;
                    }
                case SeekOrigin.Current:
                    {
                        m_pos += (int)offset;
                        break;
                    }
                case SeekOrigin.End:
                    {
                        // End adds the offset to the length. With m_len 10, offset 0 gives 10
                        // and offset -2 gives 8.
                        m_pos = m_len + (int)offset;
                        break;
                    }
                default:
                    {
                        break;
                    }
            }

            // With m_len 10, Begin with offset 12 clamps to 10, and Current from 3 with offset -5
            // clamps to 0.
            if (m_pos < 0)
                m_pos = 0;

            if (m_pos > m_len)
                m_pos = m_len;

            return (m_pos);
        }

        /// <summary>
        /// Copies up to count bytes from the current position and advances past them. Returns 0
        /// once the end of the block is reached.
        /// </summary>
        public override unsafe int Read(byte[] buffer, int offset, int count)
        {
            int n = Math.Min(count, m_len - m_pos);
            if (n <= 0)
                return 0;
            Marshal.Copy((IntPtr)(m_data + m_pos), buffer, offset, n);
            m_pos += n;
            return n;
        }

        /// <summary>
        /// Copies count bytes to the current position and advances past them. The block has a
        /// fixed length, so a write past its end is refused before anything is copied.
        /// </summary>
        public override unsafe void Write(byte[] buffer, int offset, int count)
        {
            if (count > m_len - m_pos)
                throw new NotSupportedException("write past the end of the raw stream");
            Marshal.Copy(buffer, offset, (IntPtr)(m_data + m_pos), count);
            m_pos += count;
        }

        public override void SetLength(long value)
        {
        }

        public override void Flush()
        {
        }

        public override void Close()
        {
        }

        /// <summary>
        /// Reported true unconditionally, also after disposal.
        /// </summary>
        public override bool CanRead
        {
            [return: MarshalAs(UnmanagedType.I1)]
            get
            {
                return (true);
            }
        }

        public override bool CanWrite
        {
            [return: MarshalAs(UnmanagedType.I1)]
            get
            {
                return (true);
            }
        }

        public override bool CanSeek
        {
            [return: MarshalAs(UnmanagedType.I1)]
            get
            {
                return (true);
            }
        }

        public override long Length
        {
            get
            {
                return m_len;
            }
        }

        public override long Position
        {
            get
            {
                return m_pos;
            }
            set
            {
                // Negative values clamp to 0 and values past m_len clamp to m_len.
                int value_int = (int)value;
                m_pos = value_int;

                if (value_int < 0)
                    m_pos = 0;
                else if (value_int > m_len)
                    m_pos = m_len;
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.I1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    Dispose_Helper();
                }
                finally
                {
                    // base.Dispose sits in finally so the Stream base cleanup runs even if
                    // Dispose_Helper throws.
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
    }
}
