/*
 * Filters every window message on the threads that install it and drives menu and toolbar behavior
 * from the keyboard and mouse. PreFilterMessage hands each message to HandleMessage, whose true
 * result swallows the message. With no bar open on C1CommandStack, it handles Alt and F10 menu
 * activation, access keys, shortcuts, clicks while the customizer is open and context menus. With
 * bars open, it turns keys into bar navigation and closes bars on clicks outside them. Static
 * flags and two timers carry state from one message to the next, and command holders are found by
 * walking the active form, its MDI child, owners and MDI parents.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Threading;

using C1.Win;
using C1.Util.Win;
using System.Drawing;
using System.Text;
using System.ComponentModel;
using System.Reflection;

namespace C1.Win.Command {
	/// <summary>
	/// Captures Messages for Application and gives distribution to CommandExtensions.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]

	public class MessageHandler : IMessageFilter {
		/// <summary>
		/// The single filter instance, created by the static constructor; the same object is added
		/// to every installing thread.
		/// </summary>
		static MessageHandler messageHandler = null;
		/// <summary>
		/// Threads that have added the filter, so each thread registers it at most once and
		/// Uninstall removes it only from a thread that installed it.
		/// </summary>
		static ArrayList installedThreads = new ArrayList();

		private const int WM_THEMECHANGED = 0x031A;
		private const int WM_THEMECHANGED_POST = 0x031B;
		
		/// <summary>
		/// A repeated call from the same thread does nothing, so the filter never sees a message
		/// twice on one thread.
		/// </summary>
		public static void Install() {
			Thread th = Thread.CurrentThread;
			if (!installedThreads.Contains(th)) {
				Application.AddMessageFilter(messageHandler);
				installedThreads.Add(th);
			}
		}

		/// <summary>
		/// Does nothing on a thread that never called Install.
		/// </summary>
		public static void Uninstall() {
			Thread th = Thread.CurrentThread;
			if (installedThreads.Contains(th)) {
                installedThreads.Remove(th);
                Application.RemoveMessageFilter(messageHandler);
			}
		}

		/// <summary>
		/// Set when Alt goes down alone, or when plain F10 has no shortcut, with nothing open. The
		/// matching key-up then parks on the main menu. Any other key clears it, so a combination
		/// such as Alt+X does not activate the menu when released.
		/// </summary>
		static bool pendingReleaseAlt = false;
		/// <summary>
		/// Runs once, 100 ms after a left click while a hosted control in an open bar has focus,
		/// and then decides whether to close the bars.
		/// </summary>
		static GuardedTimer cslTimer;
		/// <summary>
		/// The stack timestamp saved at that click; the tick closes bars only if the stack has not
		/// changed since.
		/// </summary>
		static long cslTimerStampToCheck;
		/// <summary>
		/// Polls every 50 ms after a right button press. If it sees the button released before
		/// WM_RBUTTONUP has stopped it, it shows the context menu for hoverHwnd itself.
		/// </summary>
		static GuardedTimer hoverTimer;
		static Control hoverHwnd;
		/// <summary>
		/// Key-state table passed to ToUnicodeEx. The shown code never writes to it, so the
		/// translation sees no modifier as pressed.
		/// </summary>
		static byte[] keyboardState = new byte[256];
		/// <summary>
		/// When true, HandleMessage ignores every message while bars are open.
		/// </summary>
		static bool noMenuNavigation = false;

		/// <summary>
		/// Builds the filter and both timers before any Install can add the filter.
		/// </summary>
		static MessageHandler() {
			messageHandler = new MessageHandler();
			cslTimer = new GuardedTimer();
			cslTimer.Interval = 100;
			cslTimer.Tick += new EventHandler(cslTimer_Tick);
			hoverTimer = new GuardedTimer();
			hoverTimer.Interval = 50;
			hoverTimer.Tick += new EventHandler(hoverTimer_Tick);
		}

		static void cslTimer_Tick(object sender, EventArgs e) {
			// Stopped first so each start yields exactly one check.
			cslTimer.Stop();
			// A newer timestamp means the click already opened or changed a bar, so closing now
			// would undo it.
			if (C1CommandStack.CurrentStack.IsEmpty || C1CommandStack.CurrentStack.LastTimestamp > cslTimerStampToCheck) {
				return;
			}
			// Bars stay open while the hosted control keeps focus, for example after the click
			// landed inside it.
			if (!C1CommandStack.CurrentStack.Top.BarAddIn.CurrentLinkHasInputFocus) {
				BarAddIn.PopDownAll(false);
			}
			cslTimerStampToCheck = 0;
		}

		static void hoverTimer_Tick(object sender, EventArgs e) {
			// The timer keeps ticking while the right button is held and acts only once it has
			// been released.
			bool mouseIsDown = (Control.MouseButtons & System.Windows.Forms.MouseButtons.Right) != 0;
			if (!mouseIsDown) {
				hoverTimer.Stop();
				if (hoverHwnd != null) {
					try {
                        // Failures are ignored, and hoverHwnd is cleared either way so the menu is
                        // shown at most once per press.
                        ShowContextMenu(hoverHwnd, hoverHwnd.PointToClient(System.Windows.Forms.Cursor.Position));
					} catch {
					}
					hoverHwnd = null;
				}
			}
		}

        public bool PreFilterMessage(ref Message m)
        {
            try
            {
                // Any exception goes to Application.OnThreadException, and the message is passed
                // on unfiltered.
                return HandleMessage(ref m);
            }
            catch (Exception exception)
            {
                Application.OnThreadException(exception);
                return false;
            }
        }

        internal static char GetCharFromMessage(ref System.Windows.Forms.Message m) {
			char ret = '\0';
			StringBuilder sb = new StringBuilder(8);
			// Bits 16–23 of a key message's lParam hold the scan code. The character is used only
			// when exactly one was produced; otherwise the result stays '\0'.
			if (Win32.ToUnicodeEx((uint)m.WParam, ((uint)m.LParam & 0x00ff0000) >> 16, keyboardState, sb, 8, 0, Win32.GetKeyboardLayout(IntPtr.Zero)) == 1) {
				ret = sb.ToString()[0];
			}
			return ret;
		}

        /// <summary>
		/// Gives bar-navigation and ctxMenu-track-navigation if needed.
		/// </summary>
		public static bool HandleMessage(ref System.Windows.Forms.Message m) {
			// True tells the message loop to drop the message; false lets it reach the target
			// window.
			bool ret = false;
			Control c = null;
			// Resolved once per message because both branches below use it.
			C1MainMenu mainMenu = FindMainMenu();
			// No menu or popup is open: only activation, shortcuts and context menus are handled
			// here.
			if (C1CommandStack.CurrentStack.IsEmpty) {
				switch (m.Msg) {
					case Win32.WM_SYSKEYDOWN:
						// check for access keys
						int wp = (int)m.WParam;
						// Alt alone is not swallowed; the menu is activated on its key-up through
						// pendingReleaseAlt.
						if (wp == (int)Keys.Menu) {
							pendingReleaseAlt = true; // we will possibly release alt on alt-down
							break;
						} else if (wp == (int)Keys.F10) {
							bool alt, ctrl, shift;
							GetKeyStates(out alt, out ctrl, out shift);
							// Alt+F10 and Ctrl+F10 act only as shortcuts. Shift+F10 opens the
							// context menu at the caret or center, and plain F10 runs a bound
							// shortcut or else arms menu activation.
							if (alt | ctrl) {
								InvokeDefaultCommand(m);
								break;
							} else if (shift) {
								c = Control.FromHandle(m.HWnd);
								if (c == null) break;
								ret = ShowContextMenu(c, GetContextPoint(c));
								break;
							} else {
								C1Command cmd = FindCommandByShortcut(m);
								if (cmd != null) {
									InvokeCommand(cmd);
									break;
								}
								pendingReleaseAlt = true;
								break;
							}
						}
						// Any other Alt+key is an access key. The main menu first gets
						// PreviewKeyDown and KeyDown, and a Handled KeyDown swallows the message
						// without navigating.
						pendingReleaseAlt = false;
						char accessChar = GetCharFromMessage(ref m);
						IBarInternal topmenu = mainMenu;
						if (topmenu != null) {
							PreviewKeyDownEventArgs keyDownPreviewEventArgs = new PreviewKeyDownEventArgs(Keys.Alt | Keys.Menu);
							mainMenu.RaisePreviewKeyDown(keyDownPreviewEventArgs);
							KeyEventArgs keyEventArgs = new KeyEventArgs(Keys.Alt | Keys.Menu);
                            mainMenu.RaiseKeyDown(keyEventArgs);
                            if (!keyEventArgs.Handled) {
								if (topmenu.BarAddIn.NavigateChar(accessChar)) {
									topmenu.BarAddIn.ParkOnBar();
									// The access key is swallowed only if the bar asks to filter
									// access keys; otherwise the parked menu and the default
									// processing both see it.
									if (topmenu.FilterAccessKeys) ret = true; // Suppress default processing
								}
							} else {
								ret = true;
							}
						}
						// Fallback order: menu access key, then a command shortcut, then a docking
						// tab mnemonic in the active form.
						if (!ret && InvokeDefaultCommand(m)) ret = true;
						if (ret) break;
						if (C1DockingTab.ProcessMnemonicInActiveForm(accessChar))
							ret = true;
						break;
					case Win32.WM_SYSKEYUP:
						if (!pendingReleaseAlt) break;
						pendingReleaseAlt = false;
						IBarInternal topmenu2 = mainMenu;
						if (topmenu2 != null) {
							// Parks on the first link, or on no link when the menu is empty.
							topmenu2.BarAddIn.SetCurrentItem(topmenu2.CommandLinks.Count>0?topmenu2.CommandLinks[0]:null);
							topmenu2.BarAddIn.ParkOnBar();
							ret = true;
						}
						break;
					case Win32.WM_KEYDOWN:
						if ((int)m.WParam == (int)Keys.F10) goto case Win32.WM_SYSKEYDOWN; // Mono sends F10 as WM_KEYDOWN
						pendingReleaseAlt = false;
						ret = InvokeDefaultCommand(m);
						break;
					case Win32.WM_KEYUP:
						// Released keys reach the key-up case only while pendingReleaseAlt is set.
						if (pendingReleaseAlt) goto case Win32.WM_SYSKEYUP; // Mono sends the released Alt or F10 as WM_KEYUP
						pendingReleaseAlt = false;
						break;
					case Win32.WM_LBUTTONDOWN:

						// While the customizer is open, the left click is replayed as a mouse-down
						// in client coordinates on the first toolbar of the holder under the
						// cursor.
						if (BarAddIn.IsCustomizerOpen) {
							C1CommandHolder ch = FindCommandHolder(null);
							if (ch != null) {
								ArrayList bars = new ArrayList();
								ch.CollectToolBarsForHolder(bars);
                                System.Drawing.Point p2 = System.Windows.Forms.Cursor.Position;
								foreach (IBarInternal bc in bars) {
									if (bc.ContainsScreenPoint(p2)) {
										p2 = bc.BarAddIn.ScreenPointToClient(p2.X, p2.Y);
										MouseEventArgs mea = new MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, p2.X, p2.Y, 0);
										bc.BarAddIn.OnMouseDown(mea);
										ret = true;
										break;
									}
								}
							}
						} else {
							// A click on a floating toolbar selects the link under the cursor. It
							// parks only if a link was hit, and the click is swallowed either way.
							IBarInternal t = FindBarAtScreenPoint(System.Windows.Forms.Cursor.Position);
							if (t != null) {
								C1CommandLink cl = t.BarAddIn.CommandLinkAtScreenPoint(System.Windows.Forms.Cursor.Position);
								t.BarAddIn.CurrentCL = cl;
								if (cl != null) {
									t.BarAddIn.ParkOnBar();
								}
								ret = true;
							}
						}

						break;
					case Win32.WM_RBUTTONDOWN:
						// The context menu is normally shown on WM_RBUTTONUP; the timer covers a
						// release that arrives another way.
						hoverHwnd = Control.FromHandle(m.HWnd);
						hoverTimer.Start();
						break;
					case Win32.WM_RBUTTONUP:
						hoverTimer.Stop();
						c = Control.FromChildHandle(m.HWnd);
						if (c == null) c = Control.FromChildHandle(m.HWnd);
						if (c == null) break;
						// lParam of a client-area mouse message holds client coordinates, so no
						// conversion is needed.
						Point p = LParamToPoint(m.LParam);
						ret = ShowContextMenu(c, p);
						break;
					case Win32.WM_NCRBUTTONUP:
						hoverTimer.Stop();
						c = Control.FromHandle(m.HWnd);
						if (c == null) break;
						Point ncPoint = MessageHandler.LParamToPoint(m.LParam);
						// Non-client coordinates are screen based and are converted to client
						// coordinates.
						ncPoint = c.PointToClient(ncPoint);
						ret = ShowContextMenu(c, ncPoint);
						break;
					case Win32.WM_CONTEXTMENU:
						hoverTimer.Stop();
						// For WM_CONTEXTMENU, WParam holds the window handle. A keyboard-invoked
						// menu reports (-1,-1), which is replaced by the caret or center point.
						c = Control.FromHandle(m.WParam);
						if (c == null) break;
						Point p3 = MessageHandler.LParamToPoint(m.LParam);
						if (p3.X < 0 && p3.Y < 0) {
							p3 = GetContextPoint(c);
						} else {
							p3 = c.PointToClient(p3);
						}
                        ret = ShowContextMenu(c, p3);
						break;
					case WM_THEMECHANGED:
					case WM_THEMECHANGED_POST:
						// Theme caches are reset, and the message still passes on.
						C1CommandHolder.ResetThemeState();
						ret = false;
						break;
				}
			} else {
				// At least one bar is open: keys navigate it and outside clicks close it.
				if (!NoMenuNavigation) {
					bool isMainMenu = false;
					IBarInternal rootBar = C1CommandStack.CurrentStack.RootBar;
					IBarInternal top = C1CommandStack.CurrentStack.Top;
					if (mainMenu != null && top == mainMenu)
						isMainMenu = true;
					// A parked bar is in keyboard navigation mode; keys other than F10 and Alt are
					// navigated only in that mode.
					bool popup = top.BarAddIn.BarIsParked;
					bool controlHasFocus = top.BarAddIn.CurrentLinkHasInputFocus;
					bool controlAcceptsReturn = false;
					if (controlHasFocus) {
						// The focused link's command is cast to C1CommandControl to learn whether
						// Enter belongs to the hosted control.
						controlAcceptsReturn = ((C1CommandControl)top.BarAddIn.CurrentCL.Command).AcceptsReturn;
					}
					switch (m.Msg) {
						
						// Modal
						case Win32.WM_MBUTTONDOWN:
						case Win32.WM_NCLBUTTONDOWN:
						case Win32.WM_NCRBUTTONDOWN:
						case Win32.WM_NCMBUTTONDOWN:
							BarAddIn.PopDownAll(false);
							break;
						// Navigate
						case Win32.WM_SYSKEYDOWN:
							if (isMainMenu) {
								PreviewKeyDownEventArgs pea = new PreviewKeyDownEventArgs((Keys)(int)m.WParam);
								mainMenu.RaisePreviewKeyDown(pea);
							}
							pendingReleaseAlt = false;
							int wp = (int)m.WParam;
							// Alt closes all bars unless a hosted control has focus, where Alt is
							// left to the control.
							if (wp == (int)Keys.Menu) {
								if (controlHasFocus) break;
								BarAddIn.PopDownAll(true);
								break;
							} else if (wp == (int)Keys.F10) {
								bool alt, ctrl, shift;
								GetKeyStates(out alt, out ctrl, out shift);
								// With a modifier held, F10 runs a shortcut only when a single bar
								// is open. Plain F10 closes everything, and the key is swallowed
								// in both cases.
								if (alt | ctrl | shift) {
									if (C1CommandStack.CurrentStack.Count == 1) {
										InvokeDefaultCommand(m);
									}
								} else {
									BarAddIn.PopDownAll(true);
								}
								ret = true;
								break;
							}
							if (controlHasFocus) break;
							// Any other Alt+key is an access key inside the top bar, unless a
							// hosted control has focus.
							ret =top.BarAddIn.NavigateChar(GetCharFromMessage(ref m));
							break;
						case Win32.WM_SYSKEYUP:
							if (!pendingReleaseAlt) break;
							pendingReleaseAlt = false;
							BarAddIn.PopDownAll(true);
							IBarInternal topmenu2 = mainMenu;
							if (topmenu2 != null) {
								// Alt release closes all bars, then the main menu's KeyUp decides
								// whether its first link is selected.
								KeyEventArgs hadleEvent = new KeyEventArgs((Keys)(int)m.WParam);
								mainMenu.RaiseKeyUp(hadleEvent);
								if (!hadleEvent.Handled) {
									topmenu2.BarAddIn.SetCurrentItem(topmenu2.CommandLinks.Count>0?topmenu2.CommandLinks[0]:null);
								}
							}
							ret = true;
							break;
						// Navigate Keys
						case Win32.WM_KEYDOWN:
							if ((int)m.WParam == (int)Keys.F10) goto case Win32.WM_SYSKEYDOWN; // Mono sends F10 as WM_KEYDOWN
							PreviewKeyDownEventArgs e	= new PreviewKeyDownEventArgs((Keys)(int)m.WParam);
							KeyEventArgs keyDown		= new KeyEventArgs((Keys)(int)m.WParam);
							if (isMainMenu) {
								mainMenu.RaisePreviewKeyDown(e);
							}
							pendingReleaseAlt = false;
							// For the named keys below, the main menu's KeyDown is raised only if
							// a PreviewKeyDown handler set IsInputKey; the default case raises it
							// regardless.
							bool inputKey = e.IsInputKey;
							if (popup) {
								switch((int)m.WParam) {
									case (int)Keys.Escape:
										if (isMainMenu & inputKey) {
											mainMenu.RaiseKeyDown(keyDown);
										}
										if (!keyDown.Handled) {
											// Escape closes one level, starting from the root bar.
											rootBar.BarAddIn.PopDownOne(true);
										}
										ret = true;
										break;
									case (int)Keys.Tab:
										if (isMainMenu & inputKey) {
											mainMenu.RaiseKeyDown(keyDown);
										}
										if (!keyDown.Handled) {
											// GetKeyState's high bit tells whether Shift is held,
											// choosing backward or forward tab order.
											if ((Win32.GetKeyState((int)Keys.ShiftKey) & 0x8000) == 0) {
												top.BarAddIn.NavigateKeyTab();
											} else {
												top.BarAddIn.NavigateKeyShiftTab();
											}
										}
										ret = true;
										break;
									case (int)Keys.Enter:
										if (controlHasFocus) {
											// A hosted control that accepts Enter gets the key
											// untouched: nothing is raised and nothing is
											// swallowed.
											if (controlAcceptsReturn) {
												break;
											}
										}
										if (isMainMenu & inputKey) {
											mainMenu.RaiseKeyDown(keyDown);
										}
										if (!keyDown.Handled) {
											top.BarAddIn.NavigateKeyEnter();
										}
										ret = true;
										break;
									case (int)Keys.LWin:
									case (int)Keys.RWin:
										if (isMainMenu & inputKey) {
											mainMenu.RaiseKeyDown(keyDown);
										}
										if (!keyDown.Handled) {
											BarAddIn.PopDownAll(true);
										}
										// The Windows keys close all bars but are not swallowed,
										// so the shell still sees them.
										break;
									case (int)Keys.Right:
										if (isMainMenu & inputKey) {
											mainMenu.RaiseKeyDown(keyDown);
										}
										// With a hosted control focused, the arrow, Home and End
										// keys are left unswallowed for that control, after the
										// main menu's KeyDown has been raised.
										if (controlHasFocus) break;
										if (!keyDown.Handled) {
											top.BarAddIn.NavigateKeyRight();
										}
										ret = true;
										break;
									case (int)Keys.Left:
										if (isMainMenu & inputKey) {
											mainMenu.RaiseKeyDown(keyDown);
										}
										if (controlHasFocus) break;
										if (!keyDown.Handled) {
											top.BarAddIn.NavigateKeyLeft();
										}
										ret = true;
										break;
									case (int)Keys.Down:
										if (isMainMenu & inputKey) {
											mainMenu.RaiseKeyDown(keyDown);
										}
										if (controlHasFocus) break;
										if (!keyDown.Handled) {
											top.BarAddIn.NavigateKeyDown();
										}
										ret = true;
										break;
									case (int)Keys.Up:
										if (isMainMenu & inputKey) {
											mainMenu.RaiseKeyDown(keyDown);
										}
										if (controlHasFocus) break;
										if (!keyDown.Handled) {
											top.BarAddIn.NavigateKeyUp();
										}
										ret = true;
										break;
									case (int)Keys.Home:
										if (isMainMenu & inputKey) {
											mainMenu.RaiseKeyDown(keyDown);
										}
										if (controlHasFocus) break;
										if (!keyDown.Handled) {
											top.BarAddIn.NavigateKeyHome();
										}
										ret = true;
										break;
									case (int)Keys.End:
										if (isMainMenu & inputKey) {
											mainMenu.RaiseKeyDown(keyDown);
										}
										if (controlHasFocus) break;
										if (!keyDown.Handled) {
											top.BarAddIn.NavigateKeyEnd();
										}
										ret = true;
										break;
									default:
										if (isMainMenu) {
											mainMenu.RaiseKeyDown(keyDown);
										}
										// Without a focused control, other keys select by
										// character and are always swallowed; with one, they run a
										// matching shortcut or pass through.
										if (!controlHasFocus) {
											if (!keyDown.Handled) {
												top.BarAddIn.NavigateChar(GetCharFromMessage(ref m));
											}
											ret = true;
											break;
										} else {
											if (!keyDown.Handled) {
												ret = InvokeDefaultCommand(m);
											} else {
												ret = true;
											}
											break;
										}
								}
							} else {
								// While the bar is not parked, the main menu's KeyDown runs first
								// and only shortcuts are handled; the key is swallowed only when
								// one ran or KeyDown was handled.
								if (isMainMenu) {
									mainMenu.RaiseKeyDown(keyDown);
								}
								if (!keyDown.Handled) {
									ret = InvokeDefaultCommand(m);
								} else {
									ret = true;
								}
								break;
							}
							break;
						case Win32.WM_KEYUP:
							pendingReleaseAlt = false;
							KeyEventArgs keyUp	= new KeyEventArgs((Keys)(int)m.WParam);
							if (isMainMenu) {
								mainMenu.RaiseKeyUp(keyUp);
							}
							if (!keyUp.Handled) {
								// Key-ups are swallowed while parked, unless a hosted control owns
								// the keyboard.
								ret = popup && !controlHasFocus;
							} else {
								ret = true;
							}
							break;
						case Win32.WM_LBUTTONDOWN:
							if (controlHasFocus && !BarAddIn.IsCustomizerOpen) {
								// The close decision is deferred to cslTimer, so a click that
								// moves focus inside the bar can settle first.
								cslTimerStampToCheck = C1CommandStack.CurrentStack.LastTimestamp;
								cslTimer.Start();
							} else {
								IBarInternal bc = FindBarAtScreenPoint(System.Windows.Forms.Cursor.Position);
								if (bc == null) {
									// A click outside every open bar closes them all and still
									// reaches its target.
									BarAddIn.PopDownAll(false);
								} else if (BarAddIn.IsCustomizerOpen) {
									Point p5 = bc.BarAddIn.ScreenPointToClient(System.Windows.Forms.Cursor.Position.X, System.Windows.Forms.Cursor.Position.Y);
									MouseEventArgs mea = new MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, p5.X, p5.Y, 0);
									bc.BarAddIn.OnMouseDown(mea);
									ret = true;
								}
							}
							break;
						// Misc
						case Win32.WM_CONTEXTMENU:
							// Context-menu requests are swallowed while bars are open.
							ret = true;
							break;
						case Win32.WM_RBUTTONDOWN:
							bool allowClick = true;
							IBarInternal bc2 = FindBarAtScreenPoint(System.Windows.Forms.Cursor.Position);
							if (bc2 != null) {
								C1CommandLink cl = bc2.BarAddIn.CommandLinkAtScreenPoint(System.Windows.Forms.Cursor.Position);
								// Right-clicking a link whose command has its own context menu
								// keeps the bars open.
								if (cl != null && cl.Command.C1ContextMenu != null) {
									allowClick = false;
								}
							}
							if (allowClick) {
								BarAddIn.PopDownAll(false); // close any open bar in case the click opens a new one
							}
							hoverHwnd = Control.FromHandle(m.HWnd);
							hoverTimer.Start();
							break;
						case WM_THEMECHANGED:
						case WM_THEMECHANGED_POST:
							C1CommandHolder.ResetThemeState();
							ret = false;
							break;
						
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Offers the menu to the control's holder first, then to the holders of each MDI parent,
		/// and stops at the first that shows one.
		/// </summary>
		private static bool ShowContextMenu(Control c, Point p) {
			C1CommandHolder ch = FindCommandHolder(c);
			while (ch != null) {
				if (ch.ShowContextMenuFor(c, p)) {
					return true;
				}
				ch = NextMdiParentHolder(ch);
			}
			return false;
		}

		static IBarInternal FindBarAtScreenPoint(System.Drawing.Point screenPoint) {

			// topmost
			C1CommandStack stack = C1CommandStack.CurrentStack;
			// The top of the stack is at the highest index, so overlapping bars resolve to the
			// topmost.
			for (int i = stack.Count - 1; i >= 0; i--) {
				IBarInternal ibc = stack[i];
				if (ibc.ContainsScreenPoint(screenPoint)) {
					return ibc;
				}
			}

			// if toolbar was opened via customize -> it was not contained in stack -> search active window floating
			C1Stack dockables = new C1Stack();
			// Floating toolbars of the active form are searched next, because they are not on the
			// stack.
			dockables.AddRange(C1CommandDock.GetFloatingToolBars(Form.ActiveForm));

			foreach (Control c in dockables) {
				if (c is IBarInternal && ((IBarInternal)c).ContainsScreenPoint(screenPoint)) {
					return (IBarInternal)c;
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the first visible main menu along the menu holder and its MDI parents, or null.
		/// </summary>
		private static C1MainMenu FindMainMenu() {
			C1CommandHolder ch = FindMenuCommandHolder();
			while (ch != null) {
				if (ch.MainMenu != null && ch.MainMenu.Visible) {
					return ch.MainMenu;
				}
				ch = NextMdiParentHolder(ch);
			}
			return null;
		}

		public static bool NoMenuNavigation {
			get {
				return noMenuNavigation;
			}
			set {
				noMenuNavigation = value;
			}
		}

		/// <summary>
		/// Starts from the control's form, or the active form. An active MDI child is used instead,
		/// and a floating dock form resolves to its owner. With no form at all, the active holder
		/// is used.
		/// </summary>
		static C1CommandHolder FindCommandHolder(Control c = null) {
			Form f = Form.ActiveForm;
			if (c != null) {
				f = c.FindForm();
			}
			if (f != null && f.ActiveMdiChild != null) {
				f = f.ActiveMdiChild;
			}
			if (f is FloatingDockForm) {
				f = f.Owner;
			}
			if (f == null) {
				if (C1CommandHolder.ActiveHolder != null) {
					return C1CommandHolder.ActiveHolder;
				}
				return C1CommandHolder.FindActiveHolder();
			}
			C1CommandHolder ret = FindHolderInMdiChain(f);
			// A non-modal form without a holder falls back to its owner's chain. A form hosted in
			// another control, and not an MDI child, recurses through that parent.
			if (ret == null && !f.Modal) {
				if (f.Owner != null) { 
					return FindHolderInMdiChain(f.Owner);
				}
				if (!f.IsMdiChild && f.Parent != null) { // toplevel panels should have commandholders
					return FindCommandHolder(f.Parent); 
				}
			}
			return ret;
		}

		/// <summary>
		/// Checks the form and then each MDI parent in turn, returning null when none has a holder.
		/// </summary>
		static C1CommandHolder FindHolderInMdiChain(Form f) {
			C1CommandHolder ch = null;
			while (f != null) {
				ch = C1CommandHolder.CommandHolderByForm(f);
				if (ch != null)
					return ch;
				f = f.MdiParent;
				if (f == null)
					break;
				ch = C1CommandHolder.CommandHolderByForm(f);
				if (ch != null)
					return ch;
			}
			return ch;
		}

		/// <summary>
		/// An MDI child keeps its own holder only if that holder's menu cannot merge and the child
		/// has focus. Otherwise the nearest MDI parent's holder is used. A non-MDI form follows the
		/// Owner chain while it is not modal.
		/// </summary>
		static C1CommandHolder FindMenuCommandHolder() {
			Form f = Form.ActiveForm;
			if (f != null && f.ActiveMdiChild != null) {
				f = f.ActiveMdiChild;
			}
			if (f == null) {
				return C1CommandHolder.ActiveHolder;
			}
			C1CommandHolder ch = C1CommandHolder.CommandHolderByForm(f);
			if (f.IsMdiChild) {
				if (ch != null && ch.MainMenu != null && !ch.MainMenu.CanMerge && f.ContainsFocus) {
					return ch;
				}
				while (f != null) {
					f = f.MdiParent;
					if (f != null) {
						ch = C1CommandHolder.CommandHolderByForm(f);
						if (ch != null) {
							return ch;
						}
					}
				}
				return null;
			} else {
				while (f != null) {
					ch = C1CommandHolder.CommandHolderByForm(f);
					if (ch == null && !f.Modal) {
						f = f.Owner;
					}
					else break;
				}
			}
			return ch;
		}

		/// <summary>
		/// Skips the given holder and returns the holder of the nearest MDI parent of its owning
		/// form. It returns null when the owner is not a Form or no parent has a holder.
		/// </summary>
		static C1CommandHolder NextMdiParentHolder(C1CommandHolder c) {
			Form f = c.Owner as Form;
			while (f != null) {
				f = f.MdiParent;
				if (f != null) {
					c = C1CommandHolder.CommandHolderByForm(f);
					if (c != null) {
						return c;
					}
				}
			}
			return null;
		}

		private static void GetKeyStates(out bool isAltPressed, out bool isCtrlPressed, out bool isShiftPressed) {
			// The high-order bit of GetKeyState is set while the key is down.
			isAltPressed = (Win32.GetKeyState((int)Keys.Menu) & 0x8000) != 0;
			isCtrlPressed = (Win32.GetKeyState((int)Keys.ControlKey) & 0x8000) != 0;
			isShiftPressed = (Win32.GetKeyState((int)Keys.ShiftKey) & 0x8000) != 0;
		}

		private static C1Command FindCommandByShortcut(Message m) {
			bool shift;
			bool ctrl;
			bool alt;
			GetKeyStates(out alt, out ctrl, out shift);

			Shortcut shortcut = ShortcutHelper.ConvertKeyToShortcut((int)m.WParam, alt, ctrl, shift);
			// Keys with no Shortcut equivalent convert to Shortcut.None, which is 0.
			if (shortcut == 0) {
				return null;
			}
			// Holders are searched nearest first, so a child's binding wins over an MDI parent's.
			for (C1CommandHolder ch = FindCommandHolder(null); ch != null; ch = NextMdiParentHolder(ch)) {
				C1Command cmd = ch.FindCommand(shortcut);
				if (cmd != null) {
					return cmd;
				}
			}
			return null;
		}

		private static bool InvokeDefaultCommand(Message m) {
			return InvokeCommand(FindCommandByShortcut(m));
		}

		private static bool InvokeCommand(C1Command cmd) {
			if (cmd != null) {
				// Invoked as a shortcut click, with no link or bar supplied.
				cmd.Invoke( new ClickEventArgs(ClickSourceEnum.Shortcut, null, null));
				return true;
			}
			return false;
		}

		private static Point GetContextPoint(Control c) {
			Point p;
			if (c is TextBoxBase) {
				TextBoxBase tb = c as TextBoxBase;
				int i = tb.SelectionStart;
                // EM_POSFROMCHAR returns the caret character's client position packed like lParam;
                // the menu is placed one font height below it.
                p = LParamToPoint(Win32.SendMessage(tb.Handle, Win32.EM_POSFROMCHAR, i, 0));
				if (p.Y >= 0) {
					p.Y += GetFontHeight(tb);
				} else {
					// A negative Y, or any non-text control, falls back to the center: a 200×40
					// control gives (100,20).
					p = new Point(c.Width / 2, c.Height / 2);
				}
			} else {
				p = new Point(c.Width / 2, c.Height / 2);
			}
			return p;
		}

		private static int GetFontHeight(Control c) {
			// selectionfont reflection
			Type type = c.GetType();
			// SelectionFont is tried first for rich text boxes, then Font. The result is 0 when
			// neither exists or the value is not a Font.
			PropertyInfo pi = type.GetProperty("SelectionFont");
			if (pi == null)
				pi = type.GetProperty("Font");
			if (pi == null) return 0;
			Font f = pi.GetValue(c, null) as Font;
			if (f == null) return 0;
			return f.Height;
		}

		static internal Point LParamToPoint(IntPtr lParam) {
			// Each half is sign-extended as a short, so 0x00140032 gives (50,20) and a low word of
			// 0xFFFF gives X = -1.
			return new Point(unchecked((short)((uint)lParam & 0xffff)), unchecked((short)((uint)lParam >> 16)));
		}
	}
}
