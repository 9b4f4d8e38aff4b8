using System;
using System.Collections.Generic;
using System.Threading;
using LimeLight.LLDataStructure;

namespace LimeLight.LLDataStructure {
	public class HotkeyControlMap : DeviceControl {
		private HotKeyBinding action;
		private int timeToUnflash;
		private Timer unflashTimer;

		//Need this for deserialization
		public int toFireID;


		//Do not use this constructor
		public HotkeyControlMap(): base() {
			Controls = new List<string>();
		}

		/// <param name="action">A reference to the action this Hotkey calls</param>
		/// <param name="cmdTxt">Unique command text, help can be made through the cmd interface with this command text.</param>
		/// <param name="unflash">Set to string.emtpy if the action which should be fired upon releasing the hotkey is predetermined.</param>
		/// <param name="timeToUnflash">The time this hotkey should remain fired, i.e. the unflash</param>
		public HotkeyControlMap(ControlGroup parent, string name, HotKeyBinding action, string cmdTxt, string unflash, int _timeToUnflash): base(parent, name, 0 /*0 inited later*/) {
			this.action = action;
			this.toFireID = action.index;
			// An empty unflash string gives one control; otherwise a second control carries the
			// release command.
			if(unflash == string.Empty) {
				Controls = new List<string>(1);
				Controls.Add(cmdTxt);
			} else {
				Controls = new List<string>(2);
				Controls.Add(cmdTxt);
				Controls.Add(unflash);
			}

			timeToUnflash = _timeToUnflash;
			NControls = Controls.Count;
		}

		public int TimeToUnflash {
			get { return timeToUnflash;}
			set { timeToUnflash = value;}
		}

		/// <summary>
		/// Overridden to map an incoming command value to its specific function
		/// </summary>
		/// <param name="controlIndex"></param>
		/// <param name="value"></param>
		public override void ProcessMessage(int controlIndex, float value) {
			if(action != null) {
				AppController.Tasks.ExecuteHotKey(action);
				// The same action is fired again when the timer elapses, so a positive delay makes
				// the hotkey act as a timed toggle; a new press replaces the previous timer
				// reference.
				if(timeToUnflash > 0) {
					unflashTimer = new Timer(new TimerCallback(TimeToUnflashTimer), null, timeToUnflash, Timeout.Infinite);
				}
			}
		}
		
		private void TimeToUnflashTimer(object state) {
			Console.WriteLine("Fired timeToUnflash callback @ {0}", DateTime.Now);
			// Runs on a thread-pool thread, not the UI thread.
			AppController.Tasks.ExecuteHotKey(action);
			unflashTimer = null;
		}

		/// <summary>
		/// Populates the hotkey's references to its devices
		/// </summary>
		public void Populate(ShowData current) {
			//Do the action reference
			if(action == null) {
				// After deserialization only toFireID is known, so the binding is resolved by
				// index against the current show.
				foreach(HotKeyBinding y in current.GetHotkeyList()) {
					if(y.index == toFireID) {
						action = y;
						break;
					}
				}
			}

			if(ParentDevice == null)
				CheckForParent();
		}
	
		public void CheckForParent() {
			if(AppController.activeDevices == null) {
				AppController.RefreshDevices();
				if(AppController.activeDevices == null) {
					return;
				}
			}

			foreach(ControlGroup d in AppController.activeDevices) {
				MidiInputDevice device = (object)d as MidiInputDevice;
				// The first active MIDI input whose name appears in the parent alias becomes the
				// parent; the control is registered there and the device started.
				if(device != null && this.ParentAlias.Contains(device.Name)) {
					this.ParentDevice = device;
					device.MappableControls.Add(this);
					device.StartDevice();
					break;
				}
			}
		}

		public override string ToString() {
			return Name;
		}
	}
}
