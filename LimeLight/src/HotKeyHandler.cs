/*
 * Turns key events, which arrive as KeyBinding state objects, into hotkey actions on the active
 * project, its show and its open forms. KeyDown and KeyUp track Ctrl, Alt and Shift themselves,
 * add them to the key code and look the result up in the project's hotkey list. Key-down runs the
 * bound action through Execute, while key-up only releases Flash bindings. Flash-on and flash-off
 * calls share flashCount, which gates key-up handling, and two saved master levels let blackout
 * and master flash put the master back. UI work is sent to the main window with BeginInvoke or
 * Invoke, and timed flashes are released on a thread-pool thread.
 */
using System;
using System.Collections;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using LimeLight;
using LimeLight.GUI;
using LimeLight.LLDataStructure;

/// <summary>
/// Turns raw key up and down events into hotkey actions, keeping its own modifier state and a count
/// of flashes that are held.
/// </summary>
public sealed class HotKeyHandler
{
	#region Data
	/// <summary>
	/// When true, key-down and key-up of non-modifier keys are ignored. ExecuteHotKey still runs
	/// bindings because it calls Execute directly.
	/// </summary>
	private bool suspended;
	/// <summary>
	/// Flash-on calls minus flash-off calls, counting only calls made without keepCount. KeyUp does
	/// nothing else while this is zero. For example, two held Flash keys give 2, and releasing one
	/// leaves 1, so key-up still looks up the next released key.
	/// </summary>
	private int flashCount;
	/// <summary>
	/// The running state read back from the show after the last FreezeIncShapes press. The next
	/// press passes its negation to SetRunning.
	/// </summary>
	private bool freezeShapes;
	/// <summary>
	/// Set by modifier key-downs and cleared by their key-ups. Left and right keys share one flag,
	/// so releasing either one clears it even if the other is still held.
	/// </summary>
	private ModifierKeys modifiers;
	/// <summary>
	/// Multicast delegate that receives cue-list commands. Add and remove are synchronized on this
	/// instance.
	/// </summary>
	private CueCallback cueHandler;
	/// <summary>
	/// -1 here and -4 in savedFlashMaster mean nothing is saved. Two separate sentinels keep
	/// blackout and master-flash saves apart.
	/// </summary>
	private float savedMaster = -1f;
	/// <summary>
	/// Master level saved by FlashMaster on flash-on. It is reset to -4 when flash-off restores it.
	/// </summary>
	private float savedFlashMaster = -4f;
	/// <summary>
	/// Cleared once the first blackout saves the master, and set again when restore puts it back.
	/// </summary>
	private bool canSaveMaster = true;
	#endregion

	#region Delegates
	/// <summary>
	/// These delegate types carry calls to the main window's UI thread through Invoke and
	/// BeginInvoke. CueCallback is the public type used for cue-list handlers.
	/// </summary>
	private delegate void OpenFormCallback(__FormTypes formType);
	private delegate void HelpCallback();
	private delegate Form FormFactory(__FormTypes formType, Form owner);
	public delegate void CueCallback(LevelChangedEventArgs3 args);
	private delegate void MasterCallback(bool visible);
	private delegate void WindowCallback(object host, bool bringToFront);
	#endregion

	#region Constructors
	public HotKeyHandler()
	{
	}
	#endregion

	#region Public Methods
	public bool IsSuspended()
	{
		return suspended;
	}

	public void SetSuspended(bool value)
	{
		suspended = value;
	}

	/// <summary>
	/// state must be a KeyBinding; Enabled means the key went down.
	/// </summary>
	public void OnKeyEvent(object state)
	{
		// Key events are dropped when no project is open, since every lookup below goes through
		// the active project.
		if (AppController.ActiveProject() == null)
			return;
		// Any other state type throws InvalidCastException here, outside the catch in Execute.
		KeyBinding binding = (KeyBinding)state;
		if (binding.Enabled)
		{
			KeyDown(binding.Key);
			return;
		}
		KeyUp(binding.Key);
	}

	/// <summary>
	/// Runs a binding directly, skipping the suspended flag, the modifier state and the index check
	/// that ExecuteKey applies.
	/// </summary>
	public void ExecuteHotKey(HotKeyBinding binding)
	{
		Execute(binding);
	}

	public bool AcceptsKey(Keys key)
	{
		return true;
	}

	/// <summary>
	/// Synchronized locks on this instance, so concurrent adds and removes do not lose handlers
	/// while the delegate is combined.
	/// </summary>
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddCueHandler(CueCallback handler)
	{
		cueHandler += handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveCueHandler(CueCallback handler)
	{
		cueHandler -= handler;
	}
	#endregion

	#region Key Handling
	private void KeyDown(Keys key)
	{
		// Modifier keys only update the modifier state and never trigger bindings, even while
		// suspended.
		if (key == Keys.LControlKey || key == Keys.RControlKey)
		{
			modifiers |= ModifierKeys.Control;
			return;
		}
		if (key == Keys.LMenu || key == Keys.RMenu)
		{
			modifiers |= ModifierKeys.Alt;
			return;
		}
		if (key == Keys.LShiftKey || key == Keys.RShiftKey)
		{
			modifiers |= ModifierKeys.Shift;
			return;
		}
		if (suspended)
			return;
		// Example: with Ctrl held, pressing D becomes Keys.D | Keys.Control before the lookup, so
		// it only matches a binding stored with the Control bit.
		key = ApplyModifiers(key);
		ExecuteKey(key);
	}

	private void KeyUp(Keys key)
	{
		if (key == Keys.LControlKey || key == Keys.RControlKey)
		{
			modifiers &= ~ModifierKeys.Control;
			return;
		}
		if (key == Keys.LMenu || key == Keys.RMenu)
		{
			modifiers &= ~ModifierKeys.Alt;
			return;
		}
		if (key == Keys.LShiftKey || key == Keys.RShiftKey)
		{
			modifiers &= ~ModifierKeys.Shift;
			return;
		}
		// Key-up only matters while a flash is held, because it releases Flash bindings.
		if (flashCount == 0 || suspended)
			return;
		// Modifiers are applied again on key-up, so the release only matches the binding if the
		// same modifiers are still held when the key comes up.
		key = ApplyModifiers(key);
		// Off with keepCount false, so a matched Flash release lowers flashCount by one.
		ReleaseKey(key, HotKeyBinding.BindingTarget.Off, false);
	}

	/// <summary>
	/// Maps the tracked ModifierKeys flags onto the Keys modifier bits, which sit above the key
	/// code bits.
	/// </summary>
	private Keys ApplyModifiers(Keys key)
	{
		Keys result = key;
		if ((modifiers & ModifierKeys.Shift) != 0)
			result |= Keys.Shift;
		if ((modifiers & ModifierKeys.Control) != 0)
			result |= Keys.Control;
		if ((modifiers & ModifierKeys.Alt) != 0)
			result |= Keys.Alt;
		return result;
	}

	private void ExecuteKey(Keys key)
	{
		HotKeyBinding binding = AppController.ActiveProject().FindHotkey(key);
		// Bindings with a positive index are not run from the keyboard.
		if (binding != null && binding.index <= 0)
			Execute(binding);
	}

	private void ReleaseKey(Keys key, HotKeyBinding.BindingTarget target, bool keepCount)
	{
		HotKeyBinding binding = AppController.ActiveProject().FindHotkey(key);
		// Only Flash actions have a release step. flashCount drops only when a Flash binding is
		// found for the released key.
		if (binding != null && binding.Action == __HotKeyAction.Flash)
			FlashItem(binding, target, keepCount);
	}
	#endregion

	#region Actions
	/// <summary>
	/// Dispatches on binding.Action. Any exception is logged with the binding's text and swallowed,
	/// so a failing action never reaches the key-event caller.
	/// </summary>
	private void Execute(HotKeyBinding binding)
	{
		try
		{
			MainForm4 main;
			switch (binding.Action)
			{
				case __HotKeyAction.GoLive:
					// Animation start runs on each view's own UI thread. Views whose handle is not
					// created yet are skipped.
					foreach (PulseSequenceForm view in FormManager.GetOpenViews())
					{
						if (view.IsHandleCreated)
							view.BeginInvoke(new PulseSequenceForm.RefreshHandler(view.StartAnimation));
					}
					break;
				case __HotKeyAction.Tap:
					// A Tap binding with a null parameter does nothing.
					if (binding.GetFirstParameter() != null)
						((PulseGen)binding.GetFirstParameter()).Tap();
					break;
				// Send-back and bring-to-front post ActivateWindow to the main window thread. The
				// parameter must be a FormHost. Nothing happens when there is no main window.
				case __HotKeyAction.SendBackWindow:
					main = FormManager.GetMainWindow();
					if (main != null)
						main.BeginInvoke(new WindowCallback(ActivateWindow), new object[] { binding.GetFirstParameter(), false });
					break;
				case __HotKeyAction.BringToFrontWindow:
					main = FormManager.GetMainWindow();
					if (main != null)
						main.BeginInvoke(new WindowCallback(ActivateWindow), new object[] { binding.GetFirstParameter(), true });
					break;
				case __HotKeyAction.OpenWindow:
					main = FormManager.GetMainWindow();
					if (main != null)
						main.BeginInvoke(new OpenFormCallback(OpenForm), new object[] { (__FormTypes)binding.GetFirstParameter() });
					break;
				case __HotKeyAction.FreezeAll:
					AppController.ActiveProject().TogglePlay();
					break;
				// Toggles play like FreezeAll, and also flips the show's running state, then
				// stores what the show reports.
				case __HotKeyAction.FreezeIncShapes:
					AppController.ActiveProject().TogglePlay();
					AppController.Show.SetRunning(!freezeShapes);
					freezeShapes = AppController.Show.IsRunning();
					break;
				case __HotKeyAction.Blackout:
					SetBlackout(true, binding);
					break;
				case __HotKeyAction.BlackoutToggle:
					// The binding's own IsInverted flag holds the toggle state, so each binding
					// toggles on its own.
					binding.IsInverted = !binding.IsInverted;
					SetBlackout(binding.IsInverted, binding);
					break;
				case __HotKeyAction.BlackoutRestore:
					SetBlackout(false, binding);
					break;
				case __HotKeyAction.CueListFadeBack:
					// Each cue-list action casts the parameter to CueList and passes the matching
					// Channel2 command.
					RunCueListCommand((CueList)binding.GetFirstParameter(), Channel2.FadeBack);
					break;
				case __HotKeyAction.CueListFastFoward:
					RunCueListCommand((CueList)binding.GetFirstParameter(), Channel2.FastForward);
					break;
				case __HotKeyAction.CueListPause:
					RunCueListCommand((CueList)binding.GetFirstParameter(), Channel2.Pause);
					break;
				case __HotKeyAction.CueListStepBack:
					RunCueListCommand((CueList)binding.GetFirstParameter(), Channel2.StepBack);
					break;
				case __HotKeyAction.CueListGo:
					RunCueListCommand((CueList)binding.GetFirstParameter(), Channel2.Go);
					break;
				case __HotKeyAction.CueListStep:
					RunCueListCommand((CueList)binding.GetFirstParameter(), Channel2.Step);
					break;
				case __HotKeyAction.CueListStop:
					RunCueListCommand((CueList)binding.GetFirstParameter(), Channel2.Stop);
					break;
				case __HotKeyAction.Flash:
					// Flash on key-down raises flashCount. The matching release in KeyUp lowers it
					// again.
					FlashItem(binding, HotKeyBinding.BindingTarget.On, false);
					break;
				case __HotKeyAction.Toggle:
					// Toggle flips the binding's target on each press and passes keepCount true,
					// so toggled items never count as held flashes.
					if (binding.target == HotKeyBinding.BindingTarget.On)
						binding.target = HotKeyBinding.BindingTarget.Off;
					else
						binding.target = HotKeyBinding.BindingTarget.On;
					FlashItem(binding, binding.target, true);
					break;
				case __HotKeyAction.TimedFlash:
					// Ignored unless the binding is Off, so repeated presses do not stack timers.
					if (binding.target == HotKeyBinding.BindingTarget.Off)
					{
						binding.target = HotKeyBinding.BindingTarget.Timed;
						SourceWrapper wrapper = FlashItem(binding, HotKeyBinding.BindingTarget.Timed, true);
						// If FlashItem returns no wrapper, as for fixture or master items, a new
						// wrapper around the binding is still queued so the timer can reset target
						// and turn the item off.
						StartTimedRelease(wrapper != null ? wrapper : new SourceWrapper(binding));
					}
					break;
				case __HotKeyAction.ClearAllFlash:
					ClearAllFlash();
					break;
				case __HotKeyAction.Select:
					// A null parameter returns from Execute at once, so no selection is loaded.
					if (binding.GetFirstParameter() == null)
						return;
					ArrayList selection = new ArrayList();
					// For a fixture, or for each fixture in a group, marks it selected and
					// collects its disp. Other item types load an empty list into the fixtures
					// page.
					if (binding.ItemType == __ControledItemType.Fixture)
					{
						((Fixture)binding.GetFirstParameter()).Selected = true;
						selection.Add(((Fixture)binding.GetFirstParameter()).disp);
					}
					else if (binding.ItemType == __ControledItemType.FixtureGroup)
					{
						foreach (FixtureItem item in (fixtureGroup)binding.GetFirstParameter())
						{
							item.Fixture.Selected = true;
							selection.Add(item.Fixture.disp);
						}
					}
					((FixturePageForm)FormManager.GetFormInstance(__FormTypes.Fixtures)).LoadFixtures(selection);
					FixtureRefreshWorker.CheckFixtureChange();
					FixtureRefreshWorker.MarkFixtureChanged();
					break;
				case __HotKeyAction.PageAdvance:
					if (FormManager.GetActiveView() != null)
						FormManager.GetActiveView().IncrementLevel();
					break;
				case __HotKeyAction.PagePrevious:
					if (FormManager.GetActiveView() != null)
						FormManager.GetActiveView().DecrementLevel();
					break;
				case __HotKeyAction.Help:
					// Unlike the other window actions, this one does not check for a null main
					// window.
					FormManager.GetMainWindow().BeginInvoke(new HelpCallback(OpenHelp));
					break;
				default:
					// Unknown actions are logged with their numeric value instead of throwing.
					AppController.Log(LogDetail.Important, this, StringDecoder.DecryptString(-580133159), StringDecoder.DecryptString(-580133248) + ((int)binding.Action).ToString());
					break;
			}
		}
		catch (Exception ex)
		{
			AppController.LogException(LogDetail.Normal, this, binding.ToString() + StringDecoder.DecryptString(-580133230), ex);
		}
	}

	private void RunCueListCommand(CueList list, Channel2 command)
	{
		// If no handler is registered, the cue list editor is opened and loaded with this list on
		// the UI thread first. The handler is expected to subscribe while the list loads.
		LevelChangedEventArgs3 args = new LevelChangedEventArgs3(command, list.GetLevel());
		if (cueHandler != null)
		{
			cueHandler(args);
			return;
		}
		MainForm4 main = FormManager.GetMainWindow();
		// Invoke blocks until the main window thread has shown the form, so its result can be cast
		// here.
		Form form = (Form)main.Invoke(new FormFactory(FormManager.ShowForm), new object[] { __FormTypes.CueListEdit, FormManager.GetMainWindow() });
		CueListForm cueForm = form as CueListForm;
		if (cueForm != null)
		{
			// Invoke waits until the list has loaded, so a handler that subscribes during the load
			// is present for the call below. If the form is not a CueListForm, the command is
			// dropped.
			FormManager.GetMainWindow().Invoke(new CueListForm.CueListCallback(cueForm.atw), new object[] { list });
			cueHandler(args);
		}
	}

	/// <summary>
	/// Returns a wrapper only for state, cue, cue-list and palette items, where it is the handle
	/// the show keeps for the locked item. Fixture, group, submaster and master items return null.
	/// </summary>
	private SourceWrapper FlashItem(HotKeyBinding binding, HotKeyBinding.BindingTarget target, bool keepCount)
	{
		// Master is the only item type that may have no parameter.
		if (binding.ItemType != __ControledItemType.Master && binding.GetFirstParameter() == null)
			return null;
		SourceWrapper wrapper = null;
		switch (binding.ItemType)
		{
			case __ControledItemType.StaticState:
				wrapper = FlashState(target, binding);
				break;
			case __ControledItemType.Cue:
				wrapper = FlashState(target, binding);
				break;
			case __ControledItemType.CueList:
				wrapper = FlashState(target, binding);
				break;
			case __ControledItemType.Palette:
				wrapper = FlashPalette(target, binding);
				break;
			case __ControledItemType.Fixture:
				((Fixture)binding.GetFirstParameter()).Flash = target != HotKeyBinding.BindingTarget.Off;
				break;
			case __ControledItemType.FixtureGroup:
				((fixtureGroup)binding.GetFirstParameter()).Flash = target != HotKeyBinding.BindingTarget.Off;
				break;
			case __ControledItemType.Submaster:
				Fader fader = (Fader)binding.GetFirstParameter();
				// Flash-on drives the submaster to 1 with Flash, and flash-off drives it to 0 with
				// Release. Both are tagged as a hotkey change.
				fader.GoWithReason(target == HotKeyBinding.BindingTarget.Off ? 0 : 1,
					target == HotKeyBinding.BindingTarget.Off ? Fader.FadeCommand.Release : Fader.FadeCommand.Flash,
					PayloadEventArgs.ChangeMode.HotKey);
				break;
			case __ControledItemType.Master:
				FlashMaster(target);
				break;
		}
		// Toggle and timed flashes pass keepCount so they do not change the held-flash count that
		// key-up relies on.
		if (!keepCount)
		{
			if (target != HotKeyBinding.BindingTarget.Off)
				flashCount++;
			else
				flashCount--;
		}
		return wrapper;
	}

	private void ClearAllFlash()
	{
		// Clears every locked item in the show and sets each binding's target to Off, so Toggle
		// and TimedFlash bindings start from Off again. flashCount is not changed.
		AppController.Show.ClearLockedItems();
		foreach (HotKeyBinding binding in AppController.ActiveProject().GetHotkeyList())
			binding.target = HotKeyBinding.BindingTarget.Off;
	}

	private void StartTimedRelease(SourceWrapper wrapper)
	{
		// The wait happens on the pool thread, so the key-event caller returns right away.
		ThreadPool.QueueUserWorkItem(new WaitCallback(TimedRelease), wrapper);
	}

	private void TimedRelease(object state)
	{
		SourceWrapper wrapper = (SourceWrapper)state;
		// The second binding parameter is the hold time in seconds, for example 1.5 gives a 1500
		// ms sleep on a pool thread.
		int delay = (int)((double)wrapper.Item.parameters[1] * 1000d);
		// A zero or negative hold time releases at once.
		if (delay > 0)
			Thread.Sleep(delay);
		// Not released if the wrapper is selected when the time runs out.
		if (!wrapper.IsSelected)
		{
			// The target is reset before the release, so a later TimedFlash press passes the Off
			// check again. keepCount stays true.
			wrapper.Item.target = HotKeyBinding.BindingTarget.Off;
			FlashItem(wrapper.Item, HotKeyBinding.BindingTarget.Off, true);
		}
	}

	/// <summary>
	/// On flash-on, builds a new project-numbered static state from every fixture's palette
	/// settings for the group's channel id, and locks it into the show under a new wrapper.
	/// Flash-off removes the locked item by binding. Errors are logged and give null.
	/// </summary>
	private SourceWrapper FlashPalette(HotKeyBinding.BindingTarget target, HotKeyBinding binding)
	{
		if (binding.GetFirstParameter() == null)
			return null;
		try
		{
			if (target != HotKeyBinding.BindingTarget.Off)
			{
				int channelId = ((ChannelGroup)binding.GetFirstParameter()).channelId;
				StaticState state = new StaticState(AppController.ActiveProject().GetNextStaticStateNumber(), StringDecoder.DecryptString(-580133203));
				foreach (FixtureItem item in AppController.ActiveProject().RootGroup)
				{
					foreach (FixtureSetting setting in item.Fixture.AttribsWithPallets(channelId))
						state.AddLevel(setting);
				}
				SourceWrapper wrapper = new SourceWrapper(binding);
				AppController.Show.AddLockedItem(state, false, wrapper);
				return wrapper;
			}
			AppController.Show.RemoveLockedByKey(binding, false);
		}
		catch (Exception ex)
		{
			AppController.LogException(LogDetail.Normal, this, StringDecoder.DecryptString(-580133309), ex);
		}
		return null;
	}

	/// <summary>
	/// Flash-on sets the master to the project's grid level, and flash-off puts back the saved
	/// level. Example: master 0.6 and grid 1 give 1 on flash-on with 0.6 saved, then 0.6 on
	/// flash-off. Flash-off with nothing saved does nothing.
	/// </summary>
	private void FlashMaster(HotKeyBinding.BindingTarget target)
	{
		// Saves the current master only on the first flash-on, so a repeated flash-on does not
		// overwrite the saved value with the flash level.
		if (target != HotKeyBinding.BindingTarget.Off && savedFlashMaster == -4f)
		{
			savedFlashMaster = AppController.ActiveProject().GetMasterLevel();
			AppController.ActiveProject().SetMasterLevel(AppController.ActiveProject().GetGridLevel());
		}
		if (target == HotKeyBinding.BindingTarget.Off && savedFlashMaster != -4f)
		{
			AppController.ActiveProject().SetMasterLevel(savedFlashMaster);
			savedFlashMaster = -4f;
		}
	}

	/// <summary>
	/// Used for static states, cues and cue lists, and the parameter is cast to Fixture2 for all
	/// three. Flash-off removes by handle, while palettes remove by key.
	/// </summary>
	private SourceWrapper FlashState(HotKeyBinding.BindingTarget target, HotKeyBinding binding)
	{
		if (target != HotKeyBinding.BindingTarget.Off)
		{
			Fixture2 state = (Fixture2)binding.GetFirstParameter();
			SourceWrapper wrapper = new SourceWrapper(binding);
			AppController.Show.AddLockedItem(state, false, wrapper);
			return wrapper;
		}
		AppController.Show.RemoveLockedByHandle(binding, false);
		return null;
	}

	/// <summary>
	/// After the master changes, adds or removes the binding's parameter in the main window's
	/// pendingItems. It then refreshes the pending label with Invoke, which blocks until the UI
	/// thread has run it.
	/// </summary>
	private void SetBlackout(bool blackout, HotKeyBinding binding)
	{
		ApplyBlackout(blackout);
		if (FormManager.GetMainWindow() != null)
		{
			if (blackout)
				FormManager.GetMainWindow().pendingItems.Add(binding.GetFirstParameter());
			else
				FormManager.GetMainWindow().pendingItems.Remove(binding.GetFirstParameter());
			MainForm4.RefreshAction refresh = new MainForm4.RefreshAction(FormManager.GetMainWindow().updatePendingLabel);
			FormManager.GetMainWindow().Invoke(refresh);
		}
	}

	private void ApplyBlackout(bool blackout)
	{
		Form form;
		if (blackout)
		{
			// Repeated blackouts keep the level saved the first time; restore then brings back the
			// level from before any blackout.
			if (canSaveMaster)
			{
				savedMaster = AppController.ActiveProject().GetMasterLevel();
				canSaveMaster = false;
			}
			// The master goes to 0 on every blackout, even when the save above is skipped.
			AppController.ActiveProject().SetMasterLevel(0f);
			if ((form = FormManager.GetFormInstance(__FormTypes.Masters)) != null)
				((MainForm2)form).Preview.RefreshButtonValues();
		}
		else if (savedMaster != -1f)
		{
			AppController.ActiveProject().SetMasterLevel(savedMaster);
			canSaveMaster = true;
			savedMaster = -1f;
			if ((form = FormManager.GetFormInstance(__FormTypes.Masters)) != null)
				((MainForm2)form).Preview.RefreshButtonValues();
		}
		if (FormManager.GetMainWindow() != null)
		{
			// Icon visibility follows the blackout flag on every call.
			MasterCallback callback = new MasterCallback(visible => FormManager.GetMainWindow().setIconOneVisible(visible));
			FormManager.GetMainWindow().Invoke(callback, new object[] { blackout });
		}
	}

	/// <summary>
	/// Runs on the main window thread through BeginInvoke. A host whose GetForm returns null is
	/// ignored.
	/// </summary>
	private void ActivateWindow(object host, bool bringToFront)
	{
		Form form = null;
		if ((form = ((FormHost)host).GetForm()) != null)
		{
			if (bringToFront)
			{
				// Brief pause before Activate, kept as it stands.
				Thread.Sleep(10);
				form.Activate();
				form.Focus();
				return;
			}
			form.SendToBack();
		}
	}

	/// <summary>
	/// Posted to the UI thread, and opens the form with the main window as owner.
	/// </summary>
	private void OpenForm(__FormTypes formType)
	{
		FormManager.ShowForm(formType, FormManager.GetMainWindow());
	}

	private void OpenHelp()
	{
		bool shown = false;
		MainForm4 main = FormManager.GetMainWindow();
		if (main == null)
			return;
		// Starts from the focused control of the active MDI child, falling back to the child and
		// then to the main window.
		Form child = main.ActiveMdiChild;
		Control control = child != null ? child.ActiveControl : null;
		if (control == null)
			control = child;
		if (control == null)
			control = main;
		// Walks up from the focused control to the first named one and opens help for that name.
		// The top-level form is never checked, and if no name is found the help opens at its
		// default page.
		while (control.Parent != null)
		{
			INamed named = control as INamed;
			if (named != null && named.GetName() != string.Empty)
			{
				// Opens the help file from the scripts folder path with the control's name as the
				// keyword.
				Help.ShowHelp(main, AppController.Paths.GetScriptsFolder(), named.GetName());
				shown = true;
				break;
			}
			control = control.Parent;
		}
		if (!shown)
			Help.ShowHelp(main, AppController.Paths.GetScriptsFolder());
	}
	#endregion
}
