/*
 * Moves request and response bytes over USB through native functions. Init calls the native setup
 * and stores its result in bNewInstrumentInterface, and that flag then gates each write and read.
 * SendAndReceive copies the request into unmanaged memory and writes it, then reads one reply into
 * an unmanaged buffer of MessageReceiveSize bytes and copies back only the bytes received. A
 * missing native library propagates to the caller, while a missing entry point is logged and
 * counts as failure.
 */
namespace Discovery
{
    using System;
    using System.Runtime.InteropServices;

    public class USBTransport : BaseTransport
    {
        /// <summary>
        /// Size in bytes of the unmanaged buffer each read allocates, passed to the native read as
        /// its capacity; it is 4096 unless MessageReceiveSize sets it.
        /// </summary>
        private ushort nMessageReceiveSize = 4096;
        private ushort nMessageTransmitSize = 4096;
        /// <summary>
        /// Starts true and is overwritten by Init's result; while it is false, writes and reads
        /// skip the native call and report failure.
        /// </summary>
        private bool bNewInstrumentInterface = true;


        public USBTransport() { }

        public ushort MessageReceiveSize
        {
            set
            {
                this.nMessageReceiveSize = value;
            }
        }

        public ushort MessageTransmitSize
        {
            set
            {
                this.nMessageTransmitSize = value;
            }
        }

        public bool NewInterface
        {
            get
            {
                return this.bNewInstrumentInterface;
            }
        }

        protected override bool Init()
        {
            bool bInit = false;

            try
            {
                // The native result sets both the return value and the flag; if the entry point is
                // missing, the flag keeps its earlier value and false is returned.
                this.bNewInstrumentInterface = bInit = NativeMethods.InitUSBNew();
            }
            catch (DllNotFoundException)
            {
                // A missing native library is rethrown rather than logged, so the caller sees it.
                throw;
            }
            catch (EntryPointNotFoundException ex)
            {
                _log.Error("InitUSBxxx() entry point not found", ex);
            }

            return bInit;
        }

        protected override byte[] SendAndReceive(byte[] bytes)
        {
            byte[] response = null;

            // The read runs only after a write that sent every byte, and a failed write or failed
            // read both give null. Example: the write succeeds but the read gets 0 bytes, so
            // ReceiveBytes returns false and null is returned.
            if (this.SendBytes(bytes) && (!this.ReceiveBytes(out response)))
            {
                response = null;
            }

            return response;
        }

        public override bool Close()
        {
            return false;
        }

        private bool SendBytes(byte[] bytes)
        {
            bool len_ok = false;

            // Unmanaged copy of the request for the native write; the finally block frees it
            // whatever the outcome.
            IntPtr pBytes = Marshal.AllocHGlobal(bytes.Length);
            Marshal.Copy(bytes, 0, pBytes, bytes.Length);

            bool bOK = false;
            uint nWritten = 0;

            try
            {
                if (this.bNewInstrumentInterface)
                {
                    bOK = NativeMethods.WriteUSBNew(pBytes, (uint)bytes.Length, ref nWritten);
                }

                // A short write counts as failure; e.g. 10 of 12 bytes written returns false.
                if (bOK && (nWritten == bytes.Length))
                {
                    len_ok = true;
                }
            }
            catch (DllNotFoundException)
            {
                throw;
            }
            catch (EntryPointNotFoundException ex)
            {
                _log.Error("WriteUSBxxx() entry point not found", ex);
            }
            finally
            {
                Marshal.FreeHGlobal(pBytes);
            }

            return len_ok;
        }

        private bool ReceiveBytes(out byte[] bytes)
        {
            bool bRcvd = false;
            uint nRcvd = 0;
            // set the pointer to instrument response field
            // send the pointer, layer sends, do the conversion to bytes
            IntPtr pInstrumentResponse = Marshal.AllocHGlobal(this.nMessageReceiveSize);

            // Stays null unless a read returns at least one byte.
            bytes = null;

            try
            {
                bool bOK = false;

                if (this.bNewInstrumentInterface)
                {
                    bOK = NativeMethods.ReadUSBNew(pInstrumentResponse, this.nMessageReceiveSize, ref nRcvd);
                }

                // Only the nRcvd bytes the native read reports are copied out, not the whole
                // buffer; e.g. 37 bytes received into a 4096-byte buffer give a 37-byte array.
                if (bOK && (nRcvd > 0))
                {
                    bytes = new byte[nRcvd];
                    Marshal.Copy(pInstrumentResponse, bytes, 0, (int)nRcvd);
                    bRcvd = true;
                }
            }
            catch (DllNotFoundException)
            {
                throw;
            }
            catch (EntryPointNotFoundException ex)
            {
                _log.Error("ReadUSBxxx() entry point not found", ex);
            }
            finally
            {
                Marshal.FreeHGlobal(pInstrumentResponse);
            }

            return bRcvd;
        }
    }
}
