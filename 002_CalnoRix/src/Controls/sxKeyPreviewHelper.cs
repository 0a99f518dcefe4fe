/*
 * Raises KeyDown and KeyUp events for keystrokes sent to any WinForms control, by registering
 * itself as an application message filter when constructed. PreFilterMessage picks out key
 * messages, maps the target window handle to its Control, builds KeyEventArgs and passes them to
 * FireKeyDown or FireKeyUp, which call the subscribed handlers. Subscriptions are held in two
 * delegate fields that are updated without locks. Dispose unregisters the filter, and the
 * finalizer does the same if Dispose was never called.
 */
using System;


namespace CalnoRix.Controls
{
    public class sxKeyPreviewHelper : System.Windows.Forms.IMessageFilter , IDisposable
    {
        /// <summary>
        /// Backing delegate for the KeyDown event.
        /// </summary>
        System.Windows.Forms.KeyEventHandler _enterHandler;
        System.Windows.Forms.KeyEventHandler _keyUp;

        public event System.Windows.Forms.KeyEventHandler KeyDown
        {
            add
            {
                // Lock-free add: combine onto a snapshot, then publish only if the field still
                // holds that snapshot; otherwise retry with the value another thread stored.
                System.Windows.Forms.KeyEventHandler intialHandle = _enterHandler;
                System.Windows.Forms.KeyEventHandler assumedHandle;
                do
                {
                    assumedHandle = intialHandle;
                    System.Windows.Forms.KeyEventHandler desiredHandle = (System.Windows.Forms.KeyEventHandler)Delegate.Combine(assumedHandle, value);
                    intialHandle = System.Threading.Interlocked.CompareExchange(ref _enterHandler, desiredHandle, assumedHandle);
                } while ((object)intialHandle != (object)assumedHandle);
            }
            remove
            {
                System.Windows.Forms.KeyEventHandler intialHandle = _enterHandler;
                System.Windows.Forms.KeyEventHandler assumedHandle;
                do
                {
                    assumedHandle = intialHandle;
                    // Delegate.Remove yields null once the last handler is removed, which is how
                    // FireKeyDown sees that nobody is subscribed.
                    System.Windows.Forms.KeyEventHandler desiredHandle = (System.Windows.Forms.KeyEventHandler)Delegate.Remove(assumedHandle, value);
                    intialHandle = System.Threading.Interlocked.CompareExchange(ref _enterHandler, desiredHandle, assumedHandle);
                } while ((object)intialHandle != (object)assumedHandle);
            }
        }
        public event System.Windows.Forms.KeyEventHandler KeyUp
        {
            add
            {
                System.Windows.Forms.KeyEventHandler intialHandle = _keyUp;
                System.Windows.Forms.KeyEventHandler assumedHandle;
                do
                {
                    assumedHandle = intialHandle;
                    System.Windows.Forms.KeyEventHandler desiredHandle = (System.Windows.Forms.KeyEventHandler)Delegate.Combine(assumedHandle, value);
                    intialHandle = System.Threading.Interlocked.CompareExchange(ref _keyUp, desiredHandle, assumedHandle);
                } while ((object)intialHandle != (object)assumedHandle);
            }
            remove
            {
                System.Windows.Forms.KeyEventHandler intialHandle = _keyUp;
                System.Windows.Forms.KeyEventHandler assumedHandle;
                do
                {
                    assumedHandle = intialHandle;
                    System.Windows.Forms.KeyEventHandler desiredHandle = (System.Windows.Forms.KeyEventHandler)Delegate.Remove(assumedHandle, value);
                    intialHandle = System.Threading.Interlocked.CompareExchange(ref _keyUp, desiredHandle, assumedHandle);
                } while ((object)intialHandle != (object)assumedHandle);
            }
        }
        /// <summary>
        /// Makes Dispose run its body once, however often it is called.
        /// </summary>
        volatile bool _disposed = false;       
        public sxKeyPreviewHelper()
        {           
            // Filtering starts here, so every instance sees key messages from the calling thread's
            // message loop until it is disposed.
            System.Windows.Forms.Application.AddMessageFilter(this);
        }

        void FireKeyDown(System.Windows.Forms.Control sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                // The catch below swallows exceptions from any handler, so a failing subscriber
                // cannot break message processing, but it does stop later handlers in the same
                // invocation list.
                if (_enterHandler != null)
                    _enterHandler(sender, e);
            }
#pragma warning disable 0168
            catch { }
#pragma warning restore 0168

        }

        void FireKeyUp(System.Windows.Forms.Control sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                if (_keyUp != null)
                    _keyUp(sender, e);
            }
#pragma warning disable 0168
            catch { }
#pragma warning restore 0168
        }

        public bool PreFilterMessage(ref System.Windows.Forms.Message msg)
        {
            System.Windows.Forms.KeyEventArgs e =null;
            System.Windows.Forms.Control ctl=null;
            // 0x100 is WM_KEYDOWN, 0x104 is WM_SYSKEYDOWN (keys pressed with Alt or F10) and 257
            // (0x101) is WM_KEYUP.
            if (msg.Msg == 0x100 || msg.Msg == 0x104 || msg.Msg == 257)
            {
                // Messages for windows that are not WinForms controls give null here and are
                // ignored.
                ctl=FindControl(msg.HWnd);
                if (ctl != null)
                {
                    // wParam holds the virtual-key code, which is merged with the modifier state
                    // at this moment; for example, S pressed while Ctrl is held yields Keys.S |
                    // Keys.Control.
                    e = new System.Windows.Forms.KeyEventArgs((System.Windows.Forms.Keys)((int)((long)msg.WParam)) | System.Windows.Forms.Control.ModifierKeys);
                    if (msg.Msg == 0x100 || msg.Msg == 0x104)
                    {
                        FireKeyDown(ctl, e);

                    }
                    else if (msg.Msg == 257)
                    {
                        FireKeyUp(ctl, e);
                    }
                }
            }
            // Returning false lets every message continue to its control, so setting Handled in a
            // handler has no effect.
            return false;
        }

        /// <summary>
        /// Turns a window handle into its Control, with null when there is none or when the lookup
        /// throws.
        /// </summary>
        System.Windows.Forms.Control FindControl(IntPtr intPtr)
        {
            try
            {
                return System.Windows.Forms.Control.FromHandle(intPtr);
            }
#pragma warning disable 0168
            catch
            {
                return null;
            }
#pragma warning restore 0168
        }

        private void Dispose(bool managed)
        {
            if (!_disposed)
            {
                _disposed = true;

                System.Windows.Forms.Application.RemoveMessageFilter(this);

                // The finalizer is suppressed only on an explicit Dispose, because after that it
                // has nothing left to do.
                if (managed) { System.GC.SuppressFinalize(this); }
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
        }
        /// <summary>
        /// Unregisters the filter if the owner never called Dispose.
        /// </summary>
        ~sxKeyPreviewHelper()
        {
            this.Dispose(false);
        }



    }
}
