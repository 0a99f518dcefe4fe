/*
 * PictureBox that loops a six-frame counting-hand animation on a background thread while work
 * runs, then shows a thumbs-up or thumbs-down image when stopped. The flag _bAnimate is shared
 * between the calling thread and the animation thread. StartAnimation sets it and starts the
 * thread. StopAnimation clears it, then waits one long frame so the loop can notice before the
 * final image is set. Frames reach the UI thread through BeginInvoke.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Threading;


namespace CalnoRix.Controls
{
	/// <summary>
	/// Class that indicates that a process is running.
	/// </summary>
	public class sxWaitingPic : PictureBox
	{
		/// <summary>
		/// Every switch in this class handles only CountingHand, so any other value would show no
		/// frames and no final image.
		/// </summary>
		public enum e_AnimationType
		{
			CountingHand
		}

		// Private Interface
		#region Private Interface
		private const int SHORT_FRAME_DURATION = 100;
		/// <summary>
		/// Length of each animation frame, and also how long StopAnimation blocks its caller.
		/// </summary>
		private const int LONG_FRAME_DURATION = 500;

		private delegate void dlgRefreshForm();

		#region Members

		/// <summary>
		/// Clearing this flag is the only way the animation loop ends. The loop checks it after
		/// every frame.
		/// </summary>
		private bool _bAnimate;
		private e_AnimationType _eAnimationType = e_AnimationType.CountingHand;
		private Thread _tAnimate;
		#endregion
		#endregion
		// Public Interface
		#region Public Interface

		#region ctor/dtor
		public sxWaitingPic()
		{
			// Initial Image
			this.BackColor = Color.Transparent;
			this.Image = libCalnoRixCommon.Properties.Resources.ThumbUp;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Reports the animation flag. Setting false stops on the success path, which shows
		/// ThumbUp.
		/// </summary>
		public bool RunWithingCompiler
		{
			get { return _bAnimate; }
			set
			{
				if (value)
					StartAnimation();
				else
					StopAnimation(true);
			}
		}

		public e_AnimationType eAnimationType
		{
			get { return _eAnimationType; }
			set { _eAnimationType = value; }
		}
		#endregion
		#region Methods
		/// <summary>
		/// Finalizer takes the failure path, so it also sets ThumbsDown.
		/// </summary>
		~sxWaitingPic()
		{
			StopAnimation(false);
		}
		/// <summary>
		/// Clears the flag without waiting; the loop exits at its next check.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			_bAnimate = false;
			base.Dispose(disposing);
		}
		public void StartAnimation()
		{
			// Calling start again while the animation runs does nothing.
			if (_bAnimate)
				return;

			if (_tAnimate != null && _tAnimate.ThreadState == ThreadState.Running)
				_tAnimate.Abort();

			_bAnimate = true;
			_tAnimate = new Thread(new ThreadStart(Animate));
			// A background thread does not keep the process alive on shutdown.
			_tAnimate.IsBackground = true;
			_tAnimate.Start();
		}
		public void StopAnimation(bool bSuccess)
		{
			_bAnimate = false;

			// Blocks the calling thread for a full frame (500 ms) so the loop can reach its flag
			// check before the final image is set.
			System.Threading.Thread.Sleep(LONG_FRAME_DURATION);

			if (bSuccess)
			{
				switch (_eAnimationType)
				{
					case e_AnimationType.CountingHand:
						Image = libCalnoRixCommon.Properties.Resources.ThumbUp;
						break;
				}
			}
			else
			{
				switch (_eAnimationType)
				{
					case e_AnimationType.CountingHand:
						Image = libCalnoRixCommon.Properties.Resources.ThumbsDown;
						break;
				}
			}
		}
		public void StopAnimation()
		{
			_bAnimate = false;

			System.Threading.Thread.Sleep(LONG_FRAME_DURATION);
		}
		/// <summary>
		/// Stops without a success or failure image, then shows the given image.
		/// </summary>
		public void SetImate(Image img)
		{
			StopAnimation();

			this.Image = img;
		}

		#endregion
		#endregion
		#region Private Interface

		#region Methods
		private void Animate()
		{
			switch (_eAnimationType)
			{
				case e_AnimationType.CountingHand:
					AnimateCountingHand();
					break;
			}
		}

		/// <summary>
		/// Runs on a background thread and sets Image on the UI thread. Each frame checks the flag, so a
		/// stop takes effect within one frame, about 500 ms.
		/// </summary>
		private void AnimateCountingHand()
		{
			while (_bAnimate)
			{
				// An exception within a cycle is swallowed. If the flag is still set, the loop
				// restarts from frame 0.
				try
				{
					SetFrame(libCalnoRixCommon.Properties.Resources.CountingHand0);
					Thread.Sleep(LONG_FRAME_DURATION);
					if (!_bAnimate)
						return;
					SetFrame(libCalnoRixCommon.Properties.Resources.CountingHand1);
					Thread.Sleep(LONG_FRAME_DURATION);
					if (!_bAnimate)
						return;
					SetFrame(libCalnoRixCommon.Properties.Resources.CountingHand2);
					Thread.Sleep(LONG_FRAME_DURATION);
					if (!_bAnimate)
						return;
					SetFrame(libCalnoRixCommon.Properties.Resources.CountingHand3);
					Thread.Sleep(LONG_FRAME_DURATION);
					if (!_bAnimate)
						return;
					SetFrame(libCalnoRixCommon.Properties.Resources.CountingHand4);
					Thread.Sleep(LONG_FRAME_DURATION);
					if (!_bAnimate)
						return;
					SetFrame(libCalnoRixCommon.Properties.Resources.CountingHand5);
					Thread.Sleep(LONG_FRAME_DURATION);
					if (!_bAnimate)
						return;

					// After the sixth frame a Refresh is queued on the UI thread, but only once a
					// handle exists, since BeginInvoke needs one.
					if (this.IsHandleCreated)
						this.BeginInvoke(new dlgRefreshForm(this.Refresh), new object[] { });
					Application.DoEvents();
				}
				catch { }
			}
		}

		/// <summary>
		/// Off the UI thread the frame is posted, and the flag is checked again when it runs. A
		/// frame queued just before a stop therefore cannot replace the final image.
		/// </summary>
		private void SetFrame(Image img)
		{
			if (this.InvokeRequired)
				this.BeginInvoke(new MethodInvoker(delegate { if (_bAnimate) this.Image = img; }));
			else
				this.Image = img;
		}


		#endregion
		#endregion
	}
}
