/*
 * Lets a device control group page through numbered faders. Controls 0 and 1 step the page, and
 * each later control drives the fader whose id is the page plus a hundredth per slot, negated for
 * a subkey. ProcessMessage handles input and pushes levels into the active project's faders with
 * HTP. SendTalkbackLevel and SendAllTalkbackLevels send current levels back to the device using
 * the same id scheme.
 */
using System;
using System.Xml.Serialization;
using LimeLight;

namespace LimeLight.LLDataStructure
{
	public class SubPageControl : DeviceControl
	{
		public event EventHandler SubPageChanged;

		// Two controls for next/previous
		// 20 controls with specific sub idx each
		// 22 Controls Total

		public SubPageControl()
		{ }

		/// <summary>
		/// Indices 0 and 1 are reserved for stepping; a subkey starts at page -1, which setPage
		/// never produces.
		/// </summary>
		public SubPageControl(ControlGroup parent, string name, int subCount, bool isSubkey)
			: base(parent, name, subCount + 2)		// for next and previous buttons
		{
			subkey = isSubkey;
			currentPage = subkey ? -1 : 1;
		}

		bool enabled;
		[System.Xml.Serialization.XmlIgnore]
		public bool Enabled
		{
			get { return enabled; }
			set { enabled = value; }
		}

		public override void ProcessMessage(int controlIndex, float value)
		{
			if (!enabled)
				return;

			if (controlIndex < 2)				// functional controls
			{
				// For a subkey the step is reversed, so next lowers the page number; out-of-range
				// pages are dropped by the talkback setter.
				int diff = subkey ? -1 : 1;
				if (controlIndex == 0)			// next
					SetCurrentPageWithTalkback += diff;
				else							// previous
					SetCurrentPageWithTalkback -= diff;
			}
			else
			{
				// send to the target
				controlIndex -= 2;
				double sid = getSid(controlIndex);
				Fader slot = AppController.ActiveProject().GetTimedEvent(sid);

				// A negative page, reachable only from the subkey constructor, turns the value
				// into an on/off step at 0.5, so 0.6 becomes 1.
				float val = currentPage >= 0 ?
							value :
							value < 0.50 ? 0 : 1;		// for steps when sub-control is a subkey

				if (slot != null)
				{
					slot.GoWithReason(val, Fader.FadeCommand.HTP, PayloadEventArgs.ChangeMode.MacroProcessing);
					slot.RaiseLevelChanged(PayloadEventArgs.ChangeMode.MacroProcessing);
				}
			}
		}

		// just in case
		void setPage(int b)
		{
			// Clamps to pages 1 to 20 without raising SubPageChanged; the CurrentPage setter calls
			// this and then raises it.
			if (b < 1)
				currentPage = 1;
			else if (b > 20)
				currentPage = 20;
			else
				currentPage = b;
		}

		// name conflicts are annoying
		public void SetPage(int value)
		{
			setPage(value);
		}

		int currentPage;
		public int CurrentPage
		{
			get { return currentPage; }
			set
			{
				setPage(value);

				if (SubPageChanged != null)
					SubPageChanged(this, new EventArgs());
			}
		}

		[XmlIgnore]
		public int SetCurrentPageWithTalkback
		{
			get { return currentPage; }
			set
			{
				if (value < 1 || value > 20)
					return;

				CurrentPage = value;

				// now send =>
				SendAllTalkbackLevels();
			}
		}

		// send feedback to a specific control setup (next, prev, 1, 2, ...)
		// controls numbered 0, 1, 2, ... 1 + nSub(22)
		// -1.01, -1.02, -1.03... or +1.01, +1.02, +1.03...
		//
		public void SendTalkbackLevel(Fader s)
		{
			if (!enabled)
				return;

			if (s == null)
				return;

			double sid = s.GetLevel();
			int integer = (int)sid;
			if ((subkey ? -integer : integer) != currentPage)
				return;
			// Fader id 3.05 on page 3 gives 5, then control 6; rounding absorbs floating error,
			// and a subkey id of -3.05 gives -5, flipped positive.
			int decimal_ = (int)Math.Round((sid - integer) * 100.0, 0);
			decimal_ = decimal_ > 0 ? decimal_ : decimal_ * -1;
			decimal_++; // [1, 20] => [0, 19] => [2, 21]

			if (decimal_ >= NControls)
				return;

			ParentDevice.SendTalkBack(Controls[decimal_], s.GetCurrentLevel());
		}

		public void SendAllTalkbackLevels()
		{
			for (int i = 0; i < NControls - 2; i++)
			{
				double sid = getSid(i);
				Fader slot = AppController.ActiveProject().GetTimedEvent(sid);
				float val = 0.0f;
				if (slot != null)
					val = slot.GetCurrentLevel();
				ParentDevice.SendTalkBack(Controls[i+2], val);
			}
		}

		public void ZeroOutput()
		{
			for (int i = 0; i < NControls - 2; i++)
				ParentDevice.SendTalkBack(Controls[i + 2], 0.0f);
		}

		/// <summary>
		/// Slot index 4 on page 3 gives 3.05, or -3.05 for a subkey.
		/// </summary>
		double getSid(int index)
		{
			index += 1; // [0,19] => [1,20]
			if (subkey)
				return (-currentPage - index * 0.01);
			else
				return (currentPage + index * 0.01);
		}

		public override string ToString()
		{
			return Name;
		}

		bool subkey;
		public bool Subkey
		{
			get { return subkey; }
			set { subkey = value; }
		}
	}
}
