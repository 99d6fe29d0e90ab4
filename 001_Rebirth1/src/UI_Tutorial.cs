/*
 * Builds and runs the in-menu tutorial sequences, each a list of steps that highlight buttons,
 * show guide messages or show menu explanations. isShowTutorial reports whether a menu name has a
 * tutorial to run, and startProgress picks the step list for it. showStep then renders the step at
 * the shared Step index inside CurrentProgressData. Message taps, explanation taps or outside
 * calls to showNextStep or nextStepCount move Step forward, and clearProgress runs once the list
 * is used up. Flags on gv.Instance and GameSetting.ExplanationMenu decide which sequences are
 * offered, and step callbacks set them so one-shot messages are not offered again. The
 * mission-select sequence also sends a progress update and gets the result back through the
 * listener methods at the end.
 */
using UnityEngine;
using System.Collections.Generic;
using Rebirth1;
using Rebirth1.Model;
using Rebirth1.Network;

/// <summary>
/// A single shared instance is reached through UniqueComponent&lt;UI_Tutorial&gt;.Instance. The
/// class also receives the response to the tutorial progress request sent by requestMissionSelect.
/// </summary>
public class UI_Tutorial : UniqueComponent<UI_Tutorial>, UpdateTutorialProgressListener.IEventListener {
	/// <summary>
	/// showStep switches on this value: Message waits for a tap, ForceIconFinger and
	/// MessageForceIconFinger wait for an outside advance, MessageIconFinger advances on tap,
	/// Explanation advances on tapping the filter, FreeIconFinger leaves the menu usable,
	/// ForceButton only enables the listed buttons, and Dummy only blocks input.
	/// </summary>
	public enum TutorialType {
		Message, ForceIconFinger, MessageIconFinger, MessageForceIconFinger, Explanation, FreeIconFinger, ForceButton,
		Dummy
	}
	/// <summary>
	/// Selects when a step's LogValue is sent: Show sends it from showStep as the step appears, and
	/// Selected sends it from nextStepCount as the step is left.
	/// </summary>
	public enum eSendLogType
	{
		Show,
		Selected
	}
	/// <summary>
	/// One sequence: the progress value it was built for, its ordered steps and a mission-select
	/// marker. In the forced branch, startProgress compares ProgressType with the current
	/// ForceProgress to avoid rebuilding the same sequence.
	/// </summary>
	public class TutorialProgressData {
		public TutorialProgressData(GameEnum.TutorialForceProgress progressType, List<TutorialStepData> stepList, bool isMissionSelect = false) {
			ProgressType = progressType;
			StepList = stepList;
			IsMissionSelect = isMissionSelect;
		}
		public GameEnum.TutorialForceProgress ProgressType { get; set; }
		public List<TutorialStepData> StepList { get; set; }
		public bool IsMissionSelect{ get; set; }
	}
	/// <summary>
	/// Settings for one step. Button indexes use -1 for "none"; icon-finger loops skip -1 entries
	/// in EnableButtonIndexList.
	/// </summary>
	public class TutorialStepData {
		public TutorialStepData(TutorialType type, string guide, string message, int enableCommonButtonIndex, List<int> enableButtonIndexList, bool isNextPage, TutorialMessageBox.TutorialMessageBoxPosition messagePosition = TutorialMessageBox.TutorialMessageBoxPosition.Bottom, int enableUICommonButtonIndex = -1, TutorialMessageBox.TutorialMessageBoxCallback messageBoxCallback = null, UI_TutorialIconFingerItem.Direction iconFingerDirection = UI_TutorialIconFingerItem.Direction.Right, GameEnum.TutorialLogValue logValue = GameEnum.TutorialLogValue.None, eSendLogType sendLogType = eSendLogType.Show) {
			Type = type;
			Guide = guide;
			Message = message;
			MessagePosition = messagePosition;
			EnableCommonButtonIndex = enableCommonButtonIndex;
			EnableUICommonButtonIndex = enableUICommonButtonIndex;
			EnableButtonIndexList = enableButtonIndexList;
			IsNextPage = isNextPage;
			MessageBoxCallback = messageBoxCallback;
			IconFingerDirection = iconFingerDirection;
			LogValue = logValue;
			SendLogType = sendLogType;
		}

		/// <summary>
		/// Message-only step: every button index is -1 and EnableButtonIndexList is null, so this
		/// overload only suits types whose showStep case never loops over the list, such as
		/// Message.
		/// </summary>
		public TutorialStepData(TutorialType type, string guide, string message, bool isNextPage, TutorialMessageBox.TutorialMessageBoxPosition messagePosition = TutorialMessageBox.TutorialMessageBoxPosition.Bottom, TutorialMessageBox.TutorialMessageBoxCallback messageBoxCallback = null, GameEnum.TutorialLogValue logValue = GameEnum.TutorialLogValue.None, eSendLogType sendLogType = eSendLogType.Show) {
			Type = type;
			Guide = guide;
			Message = message;
			MessagePosition = messagePosition;
			EnableCommonButtonIndex = -1;
			EnableUICommonButtonIndex = -1;
			EnableButtonIndexList = null;
			IsNextPage = isNextPage;
			MessageBoxCallback = messageBoxCallback;
			LogValue = logValue;
			SendLogType = sendLogType;
		}
		
		/// <summary>
		/// Button-only step with no text. IsNextPage and MessagePosition keep their default values
		/// because this overload does not set them.
		/// </summary>
		public TutorialStepData(TutorialType type, int enableCommonButtonIndex, List<int> enableButtonIndexList, int enableUICommonButtonIndex = -1, UI_TutorialIconFingerItem.Direction iconFingerDirection = UI_TutorialIconFingerItem.Direction.Right, GameEnum.TutorialLogValue logValue = GameEnum.TutorialLogValue.None, eSendLogType sendLogType = eSendLogType.Show) {
			Type = type;
			Guide = null;
			Message = null;
			EnableCommonButtonIndex = enableCommonButtonIndex;
			EnableUICommonButtonIndex = enableUICommonButtonIndex;
			EnableButtonIndexList = enableButtonIndexList;
			IconFingerDirection = iconFingerDirection;
			LogValue = logValue;
			SendLogType = sendLogType;
		}

		/// <summary>
		/// Wraps the single index in a one-element list, so new TutorialStepData(ForceIconFinger,
		/// -1, 3) gives EnableCommonButtonIndex -1 and EnableButtonIndexList [3]. Passing -1 gives
		/// [-1], which the finger loops skip. Three int arguments bind to this overload rather than
		/// the List&lt;int&gt; one.
		/// </summary>
		public TutorialStepData(TutorialType type, int enableCommonButtonIndex, int enableButtonIndex, int enableUICommonButtonIndex = -1, UI_TutorialIconFingerItem.Direction iconFingerDirection = UI_TutorialIconFingerItem.Direction.Right, GameEnum.TutorialLogValue logValue = GameEnum.TutorialLogValue.None, eSendLogType sendLogType = eSendLogType.Show) {
			Type = type;
			Guide = null;
			Message = null;
			EnableCommonButtonIndex = enableCommonButtonIndex;
			EnableUICommonButtonIndex = enableUICommonButtonIndex;
			EnableButtonIndexList = new List<int>();
			EnableButtonIndexList.Add(enableButtonIndex);
			IconFingerDirection = iconFingerDirection;
			LogValue = logValue;
			SendLogType = sendLogType;
		}

		/// <summary>
		/// Used for Dummy steps, which only block input. Their list stays null, which Dummy
		/// handling never reads.
		/// </summary>
		public TutorialStepData(TutorialType type) {
			Type = type;
			Guide = "";
			Message = "";
			EnableCommonButtonIndex = -1;
			EnableUICommonButtonIndex = -1;
			EnableButtonIndexList = null;
			IsNextPage = false;
			MessageBoxCallback = null;
			LogValue = GameEnum.TutorialLogValue.None;
			SendLogType = eSendLogType.Show;
		}

		public TutorialType Type { get; set; }
		public string Guide { get; set; }
		public string Message { get; set; }
		public TutorialMessageBox.TutorialMessageBoxPosition MessagePosition { get; set;}
		public TutorialMessageBox.TutorialMessageBoxCallback MessageBoxCallback { get; set; }
		public int EnableCommonButtonIndex { get; set; }
		public int EnableUICommonButtonIndex { get; set; }
		public List<int> EnableButtonIndexList { get; set; }
		public bool IsNextPage { get; set; }
		public UI_TutorialIconFingerItem.Direction IconFingerDirection { get; set; }
		public GameEnum.TutorialLogValue LogValue { get; set;}
		public eSendLogType SendLogType { get; set; }
	}

	/// <summary>
	/// Resets the "already shown" flags and IsRestartEquipMateria whenever the component
	/// initializes. It also creates the IconFinger list, which showIconFinger and hideIconFinger
	/// need before their first use.
	/// </summary>
	protected override void initialize ()
	{
		IconFinger = new List<GameObject>();
		gv.Instance.IsShowedMateriaOverLimit = false;
		gv.Instance.IsShowedMissionFailedAdvice = false;
		gv.Instance.IsShowedWeaponCreate = false;
		gv.Instance.IsShowedMissionSelect = false;
		gv.Instance.IsShowedCustomTutorialSkip = false;
		gv.Instance.IsShowedCustomWeaponStrengthen = false;
		gv.Instance.IsShowedCustomBikeStrengthen = false;
		gv.Instance.IsShowedCustomMateriaStrengthen = false;
		IsRestartEquipMateria = false;
	}
	
	void Start () {

	}

	// 強制チュートリアルかどうか
	public bool IsForceTutorial() {
		// Returns true in three cases: the forced tutorial is active, the tutorial-end message is
		// pending, or equip-materia guidance is still pending after weapon strengthening was
		// already cleared (IsShowCustomWeaponStrengthen false and IsShowCustomEquipMateria true).
		if(gv.Instance.My.Tutorial.IsForce) {
			return true;
		} else if(gv.Instance.IsTutorial && gv.Instance.TutorialEndMessage) {
			return true;
		} else if(!gv.Instance.My.Tutorial.IsShowCustomWeaponStrengthen && gv.Instance.My.Tutorial.IsShowCustomEquipMateria) {
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Finger objects made by showIconFinger. They are destroyed together by hideIconFinger()
	/// whenever a step ends.
	/// </summary>
	private List<GameObject> IconFinger { get; set; }
	/// <summary>
	/// Finger on the global mission button. It is held apart from IconFinger so it lives through
	/// step changes until hideMissionIconFinger(true).
	/// </summary>
	private GameObject MissionIconFinger { get; set; }
	/// <summary>
	/// Null while no sequence runs. isPlayingTutorial and the early returns in startProgress test
	/// it.
	/// </summary>
	private TutorialProgressData CurrentProgressData { get; set; }
	/// <summary>
	/// Zero-based index into CurrentProgressData.StepList. Every branch that builds a new list
	/// resets it to 0.
	/// </summary>
	private int Step { get; set; }
	/// <summary>
	/// Set by getStartMenu so that Menu_Custom_ChangeEquip starts the equip-materia sequence
	/// instead of the general custom sequence.
	/// </summary>
	private bool IsRestartEquipMateria { get; set; }

	public string getStartMenu() {
		Logger.warning("getStartMenu() gv.Instance.My.Tutorial.ForceProgress=" + gv.Instance.My.Tutorial.ForceProgress);
		// Chooses the first menu from the saved forced progress. A restart at Start or
		// MenuBikeStrengthenLevel2End with equip-materia pending returns Menu_Custom_ChangeEquip
		// and sets IsRestartEquipMateria, which changes how startProgress and isShowTutorial treat
		// that menu.
		switch(gv.Instance.My.Tutorial.ForceProgress) {
		case GameEnum.TutorialForceProgress.MenuMissionChapter11Start:
		case GameEnum.TutorialForceProgress.MenuMissionChapter11Result:
		case GameEnum.TutorialForceProgress.MenuMissionChapter11GetReward:
			return "Menu_Mission";
		case GameEnum.TutorialForceProgress.MenuBikeStrengthenLevel2End:
		case GameEnum.TutorialForceProgress.Start:
			if(!gv.Instance.My.Tutorial.IsShowCustomWeaponStrengthen && gv.Instance.My.Tutorial.IsShowCustomEquipMateria) {
				IsRestartEquipMateria = true;
				return "Menu_Custom_ChangeEquip";
			} else {
				return "Menu_Home";
			}
		default:
			return "Menu_Home";
		}
	}
	
	/// <summary>
	/// Only builds the sequence; the caller must call showStep to display it. The branches form one
	/// else-if chain, so only the first matching condition builds a list. If nothing matches,
	/// CurrentProgressData keeps its earlier value.
	/// </summary>
	public void startProgress(string menuName) {
		Logger.info("startProgress() gv....IsForce=" + gv.Instance.My.Tutorial.IsForce + ", ForceProgress=" + gv.Instance.My.Tutorial.ForceProgress);
		
		List<TutorialStepData> stepList = new List<TutorialStepData>();
		
		// In forced mode the sequence is rebuilt only when ForceProgress has changed. Progress
		// values with no case set CurrentProgressData to null, so showStep then clears the
		// tutorial state.
		if(gv.Instance.My.Tutorial.IsForce) {
			if(CurrentProgressData != null && CurrentProgressData.ProgressType == gv.Instance.My.Tutorial.ForceProgress) {
				return;
			}
			Logger.info("--- CurrentProgressData.ProgressType=" + (CurrentProgressData != null ? CurrentProgressData.ProgressType.ToString() : "null"));
			
			Step = 0;
			switch(gv.Instance.My.Tutorial.ForceProgress) {
			case GameEnum.TutorialForceProgress.MenuMissionChapter11Start:
			case GameEnum.TutorialForceProgress.MenuMissionChapter11Result:
			case GameEnum.TutorialForceProgress.MenuMissionChapter11GetReward:
				// Four button-only steps, each built with the single-index overload, so they
				// advance only when showNextStep or nextStepCount is called from outside.
				stepList.Add(new TutorialStepData(TutorialType.ForceIconFinger, -1, 3));
				stepList.Add(new TutorialStepData(TutorialType.ForceIconFinger, -1, 3));
				stepList.Add(new TutorialStepData(TutorialType.ForceIconFinger, -1, 0));
				stepList.Add(new TutorialStepData(TutorialType.ForceIconFinger, -1, 0));
				CurrentProgressData = new TutorialProgressData(gv.Instance.My.Tutorial.ForceProgress, stepList);
				break;
			default:
				CurrentProgressData = null;
				break;
			}
		} else if(gv.Instance.IsTutorial && gv.Instance.TutorialEndMessage) {
			Step = 0;
			// Tapping the message runs execTutorialEnd and then advances to the FreeIconFinger
			// step on common button 5.
			stepList.Add(new TutorialStepData(TutorialType.Message, "Tutorial_Guide_00", "TutorialMessage_End_Home_0", false, TutorialMessageBox.TutorialMessageBoxPosition.Bottom, () => {
				UniqueComponent<MenuController>.Instance.execTutorialEnd();
			}, GameEnum.TutorialLogValue.FinishMissionTutorial));
			stepList.Add(new TutorialStepData(TutorialType.FreeIconFinger, 5, -1));
			CurrentProgressData = new TutorialProgressData(gv.Instance.My.Tutorial.ForceProgress, stepList);

			gv.Instance.IsTutorial = false;
			gv.Instance.TutorialEndMessage = false;
		} else if(gv.Instance.My.Tutorial.IsShowMateriaOverLimit && menuName == "Menu_Custom_Materia_Evolve") {
			Step = 0;
			stepList.Add(new TutorialStepData(TutorialType.Message, "Tutorial_Guide_00", "TutorialMessage_MateriaOverLimit_0", false, TutorialMessageBox.TutorialMessageBoxPosition.Bottom, () => {
				gv.Instance.IsShowedMateriaOverLimit = true;
			}));
			CurrentProgressData = new TutorialProgressData(GameEnum.TutorialForceProgress.Start, stepList);
		} else if(gv.Instance.My.Tutorial.IsShowMissionFailedAdvice && !gv.Instance.IsShowedMissionFailedAdvice && gv.Instance.IsMissionFailed && menuName == "Menu_Mission") {
			Step = 0;
			stepList.Add(new TutorialStepData(TutorialType.Message, "Tutorial_Guide_00", "TutorialMessage_MissionFailedAdvice_0", false, TutorialMessageBox.TutorialMessageBoxPosition.Bottom, () => {
				gv.Instance.IsShowedMissionFailedAdvice = true;
			}));
			CurrentProgressData = new TutorialProgressData(GameEnum.TutorialForceProgress.Start, stepList);
		} else if(gv.Instance.My.Tutorial.IsShowWeaponCreate && menuName == "Menu_Custom_Weapon_CreateList") {
			Step = 0;
			stepList.Add(new TutorialStepData(TutorialType.Message, "Tutorial_Guide_00", "TutorialMessage_WeaponCreate_0", false, TutorialMessageBox.TutorialMessageBoxPosition.Bottom, () => {
				gv.Instance.IsShowedWeaponCreate = true;
			}));
			CurrentProgressData = new TutorialProgressData(GameEnum.TutorialForceProgress.Start, stepList);
		} else if(menuName == "Menu_Roulette" && !GameSetting.ExplanationMenu[GameSetting.Menu.Roulette]) {
			if(CurrentProgressData != null) {
				return;
			}
			Step = 0;
			TutorialStepData step = new TutorialStepData(TutorialType.Explanation, -1, -1, -1, UI_TutorialIconFingerItem.Direction.Right, GameEnum.TutorialLogValue.SelectRoulette);
			step.MessageBoxCallback = () => {
				GameSetting.ExplanationMenu[GameSetting.Menu.Roulette] = true;
			};
			stepList.Add(step);
			CurrentProgressData = new TutorialProgressData(GameEnum.TutorialForceProgress.Start, stepList);
		} else if(menuName == "Menu_Custom_ChangeEquip" && !IsRestartEquipMateria && (!GameSetting.ExplanationMenu[GameSetting.Menu.Custom] || gv.Instance.My.Tutorial.IsShowCustomTutorial)) {
			if(CurrentProgressData != null) {
				return;
			}
			Step = 0;
			if(!GameSetting.ExplanationMenu[GameSetting.Menu.Custom]) {
				TutorialStepData step = new TutorialStepData(TutorialType.Explanation, -1, -1, -1, UI_TutorialIconFingerItem.Direction.Right, GameEnum.TutorialLogValue.SelectCustomTutorial);
				step.MessageBoxCallback = () => {
					GameSetting.ExplanationMenu[GameSetting.Menu.Custom] = true;
				};
				stepList.Add(step);
			}
			// A Dummy step blocks input until the skip choice is known; it is added only while
			// IsShowedCustomTutorialSkip is still false. The info message after it is added only
			// if weapon strengthening is still pending.
			if(gv.Instance.My.Tutorial.IsShowCustomTutorial) {
				if(!gv.Instance.IsShowedCustomTutorialSkip) {
					stepList.Add(new TutorialStepData(TutorialType.Dummy));
					if(gv.Instance.My.Tutorial.IsShowCustomWeaponStrengthen) {
						stepList.Add(new TutorialStepData(TutorialType.Message, "Tutorial_Guide_00", "TutorialMessage_Menu_Custom_InformationTutorial", false));
					}
				}
				// Lists the menu buttons that ForceButton will enable, one per pending custom
				// tutorial. For example, with weapon and bike strengthening pending the list is
				// [0, 4]; with none pending it is empty.
				List<int> buttonIndexList = new List<int>();
				if(gv.Instance.My.Tutorial.IsShowCustomWeaponStrengthen || gv.Instance.My.Tutorial.IsShowCustomEquipMateria) {
					buttonIndexList.Add(0);
				}
				if(gv.Instance.My.Tutorial.IsShowCustomBikeStrengthen) {
					buttonIndexList.Add(4);
				}
				if(gv.Instance.My.Tutorial.IsShowCustomMateriaStrengthen) {
					buttonIndexList.Add(9);
				}
				stepList.Add(new TutorialStepData(TutorialType.ForceButton, -1, buttonIndexList));
			}
			CurrentProgressData = new TutorialProgressData(GameEnum.TutorialForceProgress.Start, stepList);
		} else if(menuName == "Menu_Shop" && !GameSetting.ExplanationMenu[GameSetting.Menu.Shop]) {
			if(CurrentProgressData != null) {
				return;
			}
			Step = 0;
			TutorialStepData step = new TutorialStepData(TutorialType.Explanation, -1, -1, -1, UI_TutorialIconFingerItem.Direction.Right, GameEnum.TutorialLogValue.SelectShop);
			step.MessageBoxCallback = () => {
				GameSetting.ExplanationMenu[GameSetting.Menu.Shop] = true;
			};
			stepList.Add(step);
			CurrentProgressData = new TutorialProgressData(GameEnum.TutorialForceProgress.Start, stepList);
		} else if(menuName == "Menu_Others" && Rebirth1_Debug.cDebugSetting.serverIs != Rebirth1_Debug.eServerIs.EXAMIN && !GameSetting.ExplanationMenu[GameSetting.Menu.Others]) {
			if(CurrentProgressData != null) {
				return;
			}
			Step = 0;
			TutorialStepData step = new TutorialStepData(TutorialType.Explanation, -1, -1, -1, UI_TutorialIconFingerItem.Direction.Right, GameEnum.TutorialLogValue.SelectOther);
			step.MessageBoxCallback = () => {
				GameSetting.ExplanationMenu[GameSetting.Menu.Others] = true;
			};
			stepList.Add(step);
			CurrentProgressData = new TutorialProgressData(GameEnum.TutorialForceProgress.Start, stepList);
		} else if(menuName == "Menu_Home" && gv.Instance.My.Tutorial.IsShowMissionSelect) {
			if(CurrentProgressData != null) {
				return;
			}
			Step = 0;
			stepList.Add(new TutorialStepData(TutorialType.FreeIconFinger, 5, -1));
			CurrentProgressData = new TutorialProgressData(GameEnum.TutorialForceProgress.Start, stepList, true);
		} else if(menuName == "Menu_Mission" && (gv.Instance.My.Tutorial.IsShowMissionSelect || !GameSetting.ExplanationMenu[GameSetting.Menu.Mission])) {
			if(CurrentProgressData != null) {
				return;
			}
			Step = 0;
			if(!GameSetting.ExplanationMenu[GameSetting.Menu.Mission]) {
				TutorialStepData step = new TutorialStepData(TutorialType.Explanation, -1, -1, -1, UI_TutorialIconFingerItem.Direction.Right, GameEnum.TutorialLogValue.SelectMission);
				step.MessageBoxCallback = () => {
					GameSetting.ExplanationMenu[GameSetting.Menu.Mission] = true;
				};
				stepList.Add(step);
			}
			if(gv.Instance.My.Tutorial.IsShowMissionSelect) {
				stepList.Add(new TutorialStepData(TutorialType.Message, "Tutorial_Guide_00", "TutorialMessage_MissionSelect_0", false, TutorialMessageBox.TutorialMessageBoxPosition.Bottom, null, GameEnum.TutorialLogValue.MissionSelect));
				// Button-only steps that wait for outside calls to advance. The MessageIconFinger
				// step after them shows untweened fingers on buttons 4 and 5 and moves on when its
				// message is tapped.
				stepList.Add(new TutorialStepData(TutorialType.ForceIconFinger, -1, 3));
				stepList.Add(new TutorialStepData(TutorialType.ForceIconFinger, -1, 3));
				// 新たにストリームごとに救助を受け取る処理への表示
				stepList.Add( new TutorialStepData( TutorialType.MessageIconFinger, "Tutorial_Guide_00", "TutorialMessage_PrologueGetReward_MissionSelect_0", -1,
													new List<int>{ 4, 5 }, false, TutorialMessageBox.TutorialMessageBoxPosition.Bottom, -1, null,
													UI_TutorialIconFingerItem.Direction.Right,
													GameEnum.TutorialLogValue.MissionPrepare ) );

				// MessageForceIconFinger shows a message that cannot be tapped away, so this step
				// also moves on only through an outside advance.
				stepList.Add( new TutorialStepData( TutorialType.MessageForceIconFinger, "Tutorial_Guide_00", "TutorialMessage_PrologueGetReward_MissionSelect_1", -1,
													new List<int>{ 0 }, false, TutorialMessageBox.TutorialMessageBoxPosition.Top ) );

				// 救助のやり方
				stepList.Add(new TutorialStepData(TutorialType.Message, "Tutorial_Guide_00", "TutorialMessage_PrologueGetReward_Mission_SupportSelect_0", false, TutorialMessageBox.TutorialMessageBoxPosition.Bottom, null, GameEnum.TutorialLogValue.SelectSupportCharacter));
				stepList.Add(new TutorialStepData(TutorialType.Message, "Tutorial_Guide_00", "TutorialMessage_PrologueGetReward_Mission_SupportSelect_1", false));
				stepList.Add(new TutorialStepData(TutorialType.Message, "Tutorial_Guide_00", "TutorialMessage_PrologueGetReward_Mission_SupportSelect_2", false));

				// ForceButton runs its callback as soon as the step is shown, so the
				// mission-select progress request is sent when this last step appears, not when a
				// button is pressed.
				stepList.Add(new TutorialStepData(TutorialType.ForceButton, -1, new List<int>{ 4, 0 }, -1, UI_TutorialIconFingerItem.Direction.Right, GameEnum.TutorialLogValue.None, eSendLogType.Show)
							 { MessageBoxCallback = () => {
					requestMissionSelect();
				} });
			}
			CurrentProgressData = new TutorialProgressData(GameEnum.TutorialForceProgress.Start, stepList);
		} else if(menuName == "Menu_Custom_TopWeapon" && gv.Instance.My.Tutorial.IsShowCustomWeaponStrengthen) {
			if(CurrentProgressData != null) {
				return;
			}
			Step = 0;
			stepList.Add(new TutorialStepData(TutorialType.MessageForceIconFinger, "Tutorial_Guide_00", "TutorialMessage_WeaponStrengthen_0", -1, new List<int>{ 4 }, false, TutorialMessageBox.TutorialMessageBoxPosition.Bottom, -1, null, UI_TutorialIconFingerItem.Direction.Right, GameEnum.TutorialLogValue.SelectWeapon));
			stepList.Add(new TutorialStepData(TutorialType.MessageForceIconFinger, "Tutorial_Guide_00", "TutorialMessage_WeaponStrengthen_1", -1, new List<int>{ 1 }, false, TutorialMessageBox.TutorialMessageBoxPosition.Bottom, -1, null, UI_TutorialIconFingerItem.Direction.Right, GameEnum.TutorialLogValue.SelectStrengthenWeapon, eSendLogType.Selected));
			stepList.Add(new TutorialStepData(TutorialType.ForceIconFinger, -1, 0));
			stepList.Add(new TutorialStepData(TutorialType.ForceIconFinger, -1, -1, 1) { MessageBoxCallback = () => {
					gv.Instance.IsShowedCustomWeaponStrengthen = true;
			} });
			CurrentProgressData = new TutorialProgressData(GameEnum.TutorialForceProgress.Start, stepList);
		} else if((menuName == "Menu_Custom_Weapon_ResultStrengthen" || menuName == "Menu_Custom_ChangeEquip") && gv.Instance.My.Tutorial.IsShowCustomEquipMateria) {
			if(CurrentProgressData != null) {
				return;
			}
			Step = 0;
			// After a weapon-strengthen run in this session, it opens with a message and a
			// downward finger on common button 0. Otherwise it repeats the explanation and
			// skip-blocking steps before guiding to the weapon.
			if(gv.Instance.IsShowedCustomWeaponStrengthen) {
				stepList.Add(new TutorialStepData(TutorialType.Message, "Tutorial_Guide_00", "TutorialMessage_MenuMissionChapter11GetReward_Custom_Weapon_ResultStrengthen_0", false));
				stepList.Add(new TutorialStepData(TutorialType.ForceIconFinger, 0, -1, -1, UI_TutorialIconFingerItem.Direction.Lower));
			} else {
				if(!GameSetting.ExplanationMenu[GameSetting.Menu.Custom]) {
					TutorialStepData step = new TutorialStepData(TutorialType.Explanation, -1, -1, -1, UI_TutorialIconFingerItem.Direction.Right, GameEnum.TutorialLogValue.SelectCustomTutorial);
					step.MessageBoxCallback = () => {
						GameSetting.ExplanationMenu[GameSetting.Menu.Custom] = true;
					};
					stepList.Add(step);
				}
				if(!gv.Instance.IsShowedCustomTutorialSkip) {
					stepList.Add(new TutorialStepData(TutorialType.Dummy));
				}
				stepList.Add(new TutorialStepData(TutorialType.ForceIconFinger, -1, 0));
				stepList.Add(new TutorialStepData(TutorialType.ForceIconFinger, -1, 4));
			}
			stepList.Add(new TutorialStepData(TutorialType.MessageForceIconFinger, "Tutorial_Guide_00", "TutorialMessage_EquipMateria_0", -1, new List<int>{ 2 }, false, TutorialMessageBox.TutorialMessageBoxPosition.Bottom, -1, null, UI_TutorialIconFingerItem.Direction.Right, GameEnum.TutorialLogValue.SelectEquipMateria, eSendLogType.Selected));
			stepList.Add(new TutorialStepData(TutorialType.Message, "Tutorial_Guide_00", "TutorialMessage_MenuMissionChapter12GetReward_Weapon_ChangeMateria_0", false));
			stepList.Add(new TutorialStepData(TutorialType.Message, "Tutorial_Guide_00", "TutorialMessage_MenuMissionChapter12GetReward_Weapon_ChangeMateria_1", false));
			stepList.Add(new TutorialStepData(TutorialType.Message, "Tutorial_Guide_00", "TutorialMessage_MenuMissionChapter12GetReward_Weapon_ChangeMateria_2", false));
			stepList.Add(new TutorialStepData(TutorialType.MessageForceIconFinger, "Tutorial_Guide_00", "TutorialMessage_MenuMissionChapter12GetReward_Weapon_ChangeMateria_3", -1, new List<int>{ 3 }, false));
			stepList.Add(new TutorialStepData(TutorialType.ForceIconFinger, -1, 7));
			stepList.Add(new TutorialStepData(TutorialType.Message, "Tutorial_Guide_00", "TutorialMessage_MenuMissionChapter12GetReward_Weapon_ChangeMateria_4", false));
			stepList.Add(new TutorialStepData(TutorialType.Message, "Tutorial_Guide_00", "TutorialMessage_MenuMissionChapter12GetReward_Weapon_ChangeMateria_5", false));
			stepList.Add(new TutorialStepData(TutorialType.ForceIconFinger, 2, -1, -1, UI_TutorialIconFingerItem.Direction.Upper));
			CurrentProgressData = new TutorialProgressData(GameEnum.TutorialForceProgress.Start, stepList);
		} else if(menuName == "Menu_Custom_TopBike" && gv.Instance.My.Tutorial.IsShowCustomBikeStrengthen) {
			if(CurrentProgressData != null) {
				return;
			}
			Step = 0;
			stepList.Add(new TutorialStepData(TutorialType.MessageForceIconFinger, "Tutorial_Guide_00", "TutorialMessage_BikeStrengthen_0", -1, new List<int>{ 4 }, false, TutorialMessageBox.TutorialMessageBoxPosition.Bottom, -1, null, UI_TutorialIconFingerItem.Direction.Right, GameEnum.TutorialLogValue.SelectBike));
			stepList.Add(new TutorialStepData(TutorialType.MessageForceIconFinger, "Tutorial_Guide_00", "TutorialMessage_BikeStrengthen_1", -1, new List<int>{ 1 }, false, TutorialMessageBox.TutorialMessageBoxPosition.Bottom, -1, null, UI_TutorialIconFingerItem.Direction.Right, GameEnum.TutorialLogValue.SelectStrengthenBike, eSendLogType.Selected));
			stepList.Add(new TutorialStepData(TutorialType.ForceIconFinger, -1, 0));
			stepList.Add(new TutorialStepData(TutorialType.ForceIconFinger, -1, -1, 1) { MessageBoxCallback = () => {
					gv.Instance.IsShowedCustomBikeStrengthen = true;
			} });
			CurrentProgressData = new TutorialProgressData(GameEnum.TutorialForceProgress.Start, stepList);
		} else if(menuName == "Menu_Custom_Bike_ResultStrengthen" && !gv.Instance.My.Tutorial.IsShowCustomBikeStrengthen && gv.Instance.IsShowedCustomBikeStrengthen) {
			if(CurrentProgressData != null) {
				return;
			}
			Step = 0;
			gv.Instance.IsShowedCustomBikeStrengthen = false;
			stepList.Add(new TutorialStepData(TutorialType.Message, "Tutorial_Guide_00", "TutorialMessage_MenuBikeStrengthenLevel2End_Custom_Bike_ResultStrengthen_0", false));
			stepList.Add(new TutorialStepData(TutorialType.ForceIconFinger, 2, -1, -1, UI_TutorialIconFingerItem.Direction.Upper, GameEnum.TutorialLogValue.ConfirmStrengthenBike, eSendLogType.Selected));
			CurrentProgressData = new TutorialProgressData(GameEnum.TutorialForceProgress.Start, stepList);
		} else if(menuName == "Menu_Custom_TopMateria" && gv.Instance.My.Tutorial.IsShowCustomMateriaStrengthen) {
			if(CurrentProgressData != null) {
				return;
			}
			Step = 0;
			stepList.Add(new TutorialStepData(TutorialType.MessageForceIconFinger, "Tutorial_Guide_00", "TutorialMessage_MateriaStrengthen_0", -1, new List<int>{ 4 }, false, TutorialMessageBox.TutorialMessageBoxPosition.Bottom, -1, null, UI_TutorialIconFingerItem.Direction.Right, GameEnum.TutorialLogValue.SelectMateria));
			stepList.Add(new TutorialStepData(TutorialType.MessageForceIconFinger, "Tutorial_Guide_00", "TutorialMessage_MateriaStrengthen_1", -1, new List<int>{ 0 }, false, TutorialMessageBox.TutorialMessageBoxPosition.Bottom, -1, null, UI_TutorialIconFingerItem.Direction.Right, GameEnum.TutorialLogValue.SelectStrengthenMateria, eSendLogType.Selected));
			stepList.Add(new TutorialStepData(TutorialType.Message, "Tutorial_Guide_00", "TutorialMessage_MateriaStrengthen_2", false));
			stepList.Add(new TutorialStepData(TutorialType.MessageForceIconFinger, "Tutorial_Guide_00", "TutorialMessage_MateriaStrengthen_3", -1, new List<int>{ 5 }, false));
			stepList.Add(new TutorialStepData(TutorialType.ForceIconFinger, -1, 0));
			stepList.Add(new TutorialStepData(TutorialType.ForceIconFinger, -1, 0));
			stepList.Add(new TutorialStepData(TutorialType.ForceIconFinger, -1, -1, 1) { MessageBoxCallback = () => {
					gv.Instance.IsShowedCustomMateriaStrengthen = true;
			} });
			CurrentProgressData = new TutorialProgressData(GameEnum.TutorialForceProgress.Start, stepList);
		} else if(menuName == "Menu_Custom_Materia_ResultStrengthen" && !gv.Instance.My.Tutorial.IsShowCustomMateriaStrengthen && gv.Instance.IsShowedCustomMateriaStrengthen) {
			if(CurrentProgressData != null) {
				return;
			}
			Step = 0;
			gv.Instance.IsShowedCustomMateriaStrengthen = false;
			stepList.Add(new TutorialStepData(TutorialType.Message, "Tutorial_Guide_00", "TutorialMessage_End_Custom_Materia_ResultStrengthen_0", false));
			stepList.Add(new TutorialStepData(TutorialType.ForceIconFinger, 2, -1, -1, UI_TutorialIconFingerItem.Direction.Upper, GameEnum.TutorialLogValue.ConfirmStrengthenMateria, eSendLogType.Selected));
			CurrentProgressData = new TutorialProgressData(GameEnum.TutorialForceProgress.Start, stepList);
		}
	}
	
	/// <summary>
	/// Ends the sequence and undoes the input locks that showStep applied to the gasoline recovery,
	/// common back and global menu buttons. It is called from showStep when no steps are left and
	/// from nextStepCount when Step passes the end.
	/// </summary>
	public void clearProgress() {
		Logger.info("clearProgress()");
		CurrentProgressData = null;
		Step = 0;
		gv.Instance.TutorialMateriaList = null;

		UniqueComponent<TutorialMenuController>.Instance.finish();

		UniqueComponent<UI_TopPlayerStatus>.Instance.setGasolineRecoveryButtonEnabled(true);
		UniqueComponent<CommonInformation>.Instance.setCommonBackEnabled(true);
		UniqueComponent<GlobalMenuController>.Instance.setButtonEnabled(true, GlobalMenuController.ButtonKind.All);
	}
	
	/// <summary>
	/// Returns true as soon as any condition matches. It covers sub-menus, such as
	/// Menu_MissionSelect or Menu_Custom_Weapon_Selected, for which startProgress has no branch, so
	/// a true result there keeps the running sequence rather than building a new one.
	/// </summary>
	public bool isShowTutorial(string menuName) {
		Logger.info("isShowTutorial() menuName=" + menuName);
		if(IsForceTutorial()) {
			return true;
		}
		if(gv.Instance.IsTutorial) {
			return true;
		}
		if(gv.Instance.My.Tutorial.IsShowMateriaOverLimit && !gv.Instance.IsShowedMateriaOverLimit && menuName == "Menu_Custom_Materia_Evolve") {
			return true;
		}
		if(gv.Instance.My.Tutorial.IsShowMissionFailedAdvice && !gv.Instance.IsShowedMissionFailedAdvice && gv.Instance.IsMissionFailed && menuName == "Menu_Mission") {
			return true;
		}
		if(gv.Instance.My.Tutorial.IsShowWeaponCreate && !gv.Instance.IsShowedWeaponCreate && menuName == "Menu_Custom_Weapon_CreateList") {
			return true;
		}
		if(menuName == "Menu_Home" && gv.Instance.My.Tutorial.IsShowMissionSelect) {
			return true;
		}

		Logger.info("| gv.Instance.My.Tutorial.IsShowMissionSelect=" + gv.Instance.My.Tutorial.IsShowMissionSelect);
		Logger.info("| gv.Instance.My.Tutorial.IsShowedMissionSelect=" + gv.Instance.IsShowedMissionSelect);
		// IsShowedMissionSelect is set only when the mission-select progress update succeeds, so
		// these mission sub-menus keep showing the tutorial until then.
		if(gv.Instance.My.Tutorial.IsShowMissionSelect && !gv.Instance.IsShowedMissionSelect) {
			if(menuName == "Menu_Mission" || menuName == "Menu_MissionSelect" || menuName == "Menu_Mission_SupportSelect") {
				return true;
			}
		}
		if(menuName == "Menu_Roulette" && !GameSetting.ExplanationMenu[GameSetting.Menu.Roulette]) {
			return true;
		}
		if(menuName == "Menu_Custom_ChangeEquip" && !GameSetting.ExplanationMenu[GameSetting.Menu.Custom]) {
			return true;
		}
		if(menuName == "Menu_Mission" && !GameSetting.ExplanationMenu[GameSetting.Menu.Mission]) {
			return true;
		}
		if(menuName == "Menu_Shop" && !GameSetting.ExplanationMenu[GameSetting.Menu.Shop]) {
			return true;
		}
		if(Rebirth1_Debug.cDebugSetting.serverIs != Rebirth1_Debug.eServerIs.EXAMIN && menuName == "Menu_Others" && !GameSetting.ExplanationMenu[GameSetting.Menu.Others]) {
			return true;
		}
		if(gv.Instance.My.Tutorial.IsShowCustomTutorial && !IsRestartEquipMateria && menuName == "Menu_Custom_ChangeEquip") {
			return true;
		}
		if(gv.Instance.My.Tutorial.IsShowCustomWeaponStrengthen) {
			if(menuName == "Menu_Custom_TopWeapon" || menuName == "Menu_Custom_Weapon_Selected" || menuName == "Menu_Custom_Weapon_Strengthen") {
				return true;
			}
		}
		if(gv.Instance.My.Tutorial.IsShowCustomEquipMateria) {
			if(menuName == "Menu_Custom_Weapon_ResultStrengthen" || menuName == "Menu_Custom_Weapon_Selected" || menuName == "Menu_Custom_Weapon_ChangeMateria" || (menuName == "Menu_Custom_ChangeEquip" && IsRestartEquipMateria)) {
				return true;
			}
		}
		if(gv.Instance.My.Tutorial.IsShowCustomBikeStrengthen) {
			if(menuName == "Menu_Custom_TopBike" || menuName == "Menu_Custom_Bike_Selected" || menuName == "Menu_Custom_Bike_Strengthen") {
				return true;
			}
		}
		if(!gv.Instance.My.Tutorial.IsShowCustomBikeStrengthen && gv.Instance.IsShowedCustomBikeStrengthen && menuName == "Menu_Custom_Bike_ResultStrengthen") {
			return true;
		}
		if(gv.Instance.My.Tutorial.IsShowCustomMateriaStrengthen) {
			if(menuName == "Menu_Custom_TopMateria" || menuName == "Menu_Custom_Materia_Selected" || menuName == "Menu_Custom_Materia_Strengthen" || menuName == "Menu_Custom_Materia_StrengthenMaterial") {
				return true;
			}
		}
		if(!gv.Instance.My.Tutorial.IsShowCustomMateriaStrengthen && gv.Instance.IsShowedCustomMateriaStrengthen && menuName == "Menu_Custom_Materia_ResultStrengthen") {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// With no sequence, or with Step at or past the end, it clears the tutorial state (unless
	/// isClearOk is false) and shows nothing. Otherwise it locks the outside buttons and renders
	/// the step type. For example, a list of 2 steps with Step 2 goes to clearProgress.
	/// </summary>
	public void showStep(bool isClearOk = true) {
		if(CurrentProgressData == null || CurrentProgressData.StepList.Count <= Step) {
			if(CurrentProgressData != null) {
				Logger.info("showStep() Step=" + Step + ", CurrentProgressData.StepList.Count=" + CurrentProgressData.StepList.Count);
			}
			if(isClearOk) {
				clearProgress();
			}
			return;
		}
		UniqueComponent<TutorialMenuController>.Instance.getCommonMenu().Enable = true;

		UniqueComponent<UI_TopPlayerStatus>.Instance.setGasolineRecoveryButtonEnabled(false);
		UniqueComponent<CommonInformation>.Instance.setCommonBackEnabled(false);
		UniqueComponent<GlobalMenuController>.Instance.setButtonEnabled(false, GlobalMenuController.ButtonKind.All);

		TutorialStepData stepData = CurrentProgressData.StepList[Step];
		Logger.info("<color=green>showStep() Progress=" + CurrentProgressData.ProgressType + ", Step=" + Step + ", stepData.Type=" + stepData.Type + "</color>");
		switch(stepData.Type) {
		// Tapping the message runs the callback once; it is nulled so a repeat display cannot run
		// it twice. Then the sequence moves to the next step.
		case TutorialType.Message:
			TutorialMessageBox.info(stepData.Guide, stepData.Message, () => {
				if(stepData.MessageBoxCallback != null) {
					stepData.MessageBoxCallback();
					stepData.MessageBoxCallback = null;
				}
				showNextStep();
			}, stepData.MessagePosition);
			break;
		// No message box and no automatic advance; the callback, if any, runs right away.
		case TutorialType.ForceIconFinger:
			setIconFinger(stepData);
			if(stepData.MessageBoxCallback != null) {
				stepData.MessageBoxCallback();
				stepData.MessageBoxCallback = null;
			}
			break;
		case TutorialType.MessageForceIconFinger:
			TutorialMessageBox.TutorialMessageBoxPosition messagePosition = stepData.MessagePosition; 
			// A null callback and the no-tap box mean the message stays until nextStepCount closes
			// it.
			TutorialMessageBox.infoNoTap(stepData.Guide, stepData.Message, null, messagePosition);
			setIconFinger(stepData);
			break;
		case TutorialType.MessageIconFinger:
			// Tapping the message advances the step. Unlike setIconFinger, this case draws fingers
			// without changing the current menu's button filters, and the list fingers are drawn
			// without tweening.
			TutorialMessageBox.info(stepData.Guide, stepData.Message, showNextStep, stepData.MessagePosition);
			if(stepData.EnableCommonButtonIndex != -1){
				showIconFinger(UniqueComponent<TutorialMenuController>.Instance.getCommonMenu().getFilterObjectParent(stepData.EnableCommonButtonIndex), true, stepData.IconFingerDirection);
			}
			foreach(int enableButtonIndex in stepData.EnableButtonIndexList) {
				if(enableButtonIndex != -1) {
					showIconFinger(UniqueComponent<TutorialMenuController>.Instance.getCurrentMenu().getFilterObjectParent(enableButtonIndex), false, stepData.IconFingerDirection);
				}
			}
			break;
		case TutorialType.Explanation:
			// Disables every input behind the explanation, then waits for a tap on the filter to
			// hide it, run the callback and advance.
			UniqueComponent<TutorialMenuController>.Instance.getCurrentMenu().setActiveExplanation(true);
			UniqueComponent<TutorialMenuController>.Instance.getCurrentMenu().Enable = false;
			UniqueComponent<TutorialMenuController>.Instance.getCommonMenu().setEnableButtonFilters(-1);
			UniqueComponent<TutorialMenuController>.Instance.getUICommon().Enable = false;
			TutorialMessageBox.showFilter(() => {
				UniqueComponent<TutorialMenuController>.Instance.getCurrentMenu().setActiveExplanation(false);
				if(stepData.MessageBoxCallback != null) {
					stepData.MessageBoxCallback();
					stepData.MessageBoxCallback = null;
				}
				showNextStep();
			});
			break;
		case TutorialType.FreeIconFinger:
			// Undoes the locks applied just above, so the player may use the whole menu while the
			// finger only suggests a button.
			UniqueComponent<UI_TopPlayerStatus>.Instance.setGasolineRecoveryButtonEnabled(true);
			UniqueComponent<CommonInformation>.Instance.setCommonBackEnabled(true);
			UniqueComponent<GlobalMenuController>.Instance.setButtonEnabled(true, GlobalMenuController.ButtonKind.All);
			foreach(int enableButtonIndex in stepData.EnableButtonIndexList) {
				if(enableButtonIndex != -1) {
					showIconFinger(UniqueComponent<TutorialMenuController>.Instance.getCurrentMenu().getFilterObjectParent(enableButtonIndex), true, stepData.IconFingerDirection);
				}
			}
			UniqueComponent<TutorialMenuController>.Instance.getCurrentMenu().setActiveButtonFilters(false);
			if(stepData.EnableCommonButtonIndex != -1) {
				UniqueComponent<TutorialMenuController>.Instance.getCommonMenu().setActiveButtonFilters(false);
				if(!gv.Instance.My.Tutorial.IsShowMissionSelect) {
					showIconFinger(UniqueComponent<TutorialMenuController>.Instance.getCommonMenu().getFilterObjectParent(stepData.EnableCommonButtonIndex), true, stepData.IconFingerDirection);
				} else {
					// Advances Step without showing the next step; the mission-button finger
					// persists because it sits outside IconFinger.
					showMissionIconFinger(true);
					nextStepCount();
				}
			} else {
				UniqueComponent<TutorialMenuController>.Instance.getCommonMenu().Enable = false;
			}
			UniqueComponent<TutorialMenuController>.Instance.getUICommon().Enable = false;
			if(stepData.MessageBoxCallback != null) {
				stepData.MessageBoxCallback();
				stepData.MessageBoxCallback = null;
			}
			break;
		case TutorialType.ForceButton:
			// Only the listed buttons stay usable. No finger is drawn, and the callback runs
			// immediately.
			UniqueComponent<TutorialMenuController>.Instance.getCurrentMenu().setEnableButtonFilters(stepData.EnableButtonIndexList);
			UniqueComponent<TutorialMenuController>.Instance.getCommonMenu().setEnableButtonFilters(stepData.EnableCommonButtonIndex);
			UniqueComponent<TutorialMenuController>.Instance.getUICommon().setEnableButtonFilters((UI_TutorialUICommon.ButtonFilter)stepData.EnableUICommonButtonIndex);
			if(stepData.MessageBoxCallback != null) {
				stepData.MessageBoxCallback();
				stepData.MessageBoxCallback = null;
			}
			break;
		case TutorialType.Dummy:
			// Blocks input and never advances by itself; the next step needs an outside
			// showNextStep or nextStepCount.
			UniqueComponent<TutorialMenuController>.Instance.getCurrentMenu().Enable = false;
			UniqueComponent<TutorialMenuController>.Instance.getCommonMenu().setEnableButtonFilters(-1);
			UniqueComponent<TutorialMenuController>.Instance.getUICommon().Enable = false;
			break;
		}
		// Clearing LogValue after sending keeps a redisplay of the same step from logging it
		// again.
		if(stepData.LogValue != GameEnum.TutorialLogValue.None  && stepData.SendLogType==eSendLogType.Show)
		{
			RequestHelper.logging(stepData.LogValue);
			stepData.LogValue=GameEnum.TutorialLogValue.None;
		}
	}

	/// <summary>
	/// Hides visuals and disables the tutorial menus but keeps CurrentProgressData and Step, so a
	/// later showStep can show the same step again.
	/// </summary>
	public void hideStep() {
		if(CurrentProgressData == null) {
			return;
		}
		hideIconFinger();
		UniqueComponent<TutorialMessageBox>.Instance.close(true);
		UniqueComponent<TutorialMenuController>.Instance.getCommonMenu().Enable = false;
		UniqueComponent<TutorialMenuController>.Instance.getUICommon().Enable = false;
		UniqueComponent<TutorialMenuController>.Instance.getCurrentMenu().Enable = false;
	}
	
	private void setIconFinger(TutorialStepData stepData) {
		// Common index 0 re-enables the back button. Index 1 leaves buttonKind at All, so
		// setButtonEnabled(false, All) keeps the global menu locked. Index 2 calls
		// setButtonEnabled(true, Custom). Any other index behaves like 1.
		if(stepData.EnableCommonButtonIndex != -1) {
			Logger.warning("stepData.EnableCommonButtonIndex=" + stepData.EnableCommonButtonIndex);
			showIconFinger(UniqueComponent<TutorialMenuController>.Instance.getCommonMenu().getFilterObjectParent(stepData.EnableCommonButtonIndex), true, stepData.IconFingerDirection);	// 次へ 指表示
			if(stepData.EnableCommonButtonIndex == 0) {
				UniqueComponent<CommonInformation>.Instance.setCommonBackEnabled(true);
			} else {
				GlobalMenuController.ButtonKind buttonKind = GlobalMenuController.ButtonKind.All;
				switch (stepData.EnableCommonButtonIndex) {
				case 1:
					break;
				case 2:
					buttonKind = GlobalMenuController.ButtonKind.Custom;
					break;
				}
				UniqueComponent<GlobalMenuController>.Instance.setButtonEnabled(buttonKind != GlobalMenuController.ButtonKind.All, buttonKind);
			}
		}
		foreach(int enableButtonIndex in stepData.EnableButtonIndexList) {
			if(enableButtonIndex != -1) {
				showIconFinger(UniqueComponent<TutorialMenuController>.Instance.getCurrentMenu().getFilterObjectParent(enableButtonIndex), true, stepData.IconFingerDirection);	// 選択ボタン 指表示
			}
		}
		// A UI-common target disables the current menu entirely; otherwise only the listed
		// current-menu buttons are enabled.
		if(stepData.EnableUICommonButtonIndex != -1) {
			UniqueComponent<TutorialMenuController>.Instance.getCurrentMenu().Enable = false;
			showIconFinger(UniqueComponent<TutorialMenuController>.Instance.getUICommon().getFilterObjectParent(stepData.EnableUICommonButtonIndex), true, stepData.IconFingerDirection);
		} else {
			UniqueComponent<TutorialMenuController>.Instance.getCurrentMenu().setEnableButtonFilters(stepData.EnableButtonIndexList);
		}
		UniqueComponent<TutorialMenuController>.Instance.getCommonMenu().setEnableButtonFilters(stepData.EnableCommonButtonIndex);		// 次へ ボタン有効化
		// The index is cast straight to ButtonFilter, so -1 passes through as that enum's value.
		UniqueComponent<TutorialMenuController>.Instance.getUICommon().setEnableButtonFilters((UI_TutorialUICommon.ButtonFilter)stepData.EnableUICommonButtonIndex);
	}
	
	/// <summary>
	/// Used as the tap callback of message and explanation steps. Once the list is finished,
	/// nextStepCount has already cleared CurrentProgressData, so showStep does nothing further.
	/// </summary>
	public void showNextStep() {
		Logger.info("showNextStep()");
		nextStepCount();
		showStep();
	}
	
	/// <summary>
	/// Needs Step to be a valid index, because it reads the current step before moving. It sends a
	/// Selected-type log for the step being left, removes its fingers and message box, then adds
	/// count. Past the end it calls clearProgress; for example, Step 3 of 4 plus 1 gives 4 and
	/// clears the tutorial.
	/// </summary>
	public void nextStepCount(int count = 1) {
		Logger.info("nextStepCount() CurrentProgressData=" + CurrentProgressData);
		if(CurrentProgressData == null) {
			return;
		}
		TutorialStepData stepData = CurrentProgressData.StepList[Step];
		if(stepData.LogValue != GameEnum.TutorialLogValue.None && stepData.SendLogType == eSendLogType.Selected)
		{
			RequestHelper.logging(stepData.LogValue);
			stepData.LogValue=GameEnum.TutorialLogValue.None;
		}

		hideIconFinger();
		UniqueComponent<TutorialMessageBox>.Instance.close(false);
		Step += count;
		Logger.info("--- CurrentProgressData.StepList.Count=" + CurrentProgressData.StepList.Count + ", Step" + Step);
		if(CurrentProgressData.StepList.Count <= Step) {
			clearProgress();
			return;
		}
	}
	
	/// <summary>
	/// Each finger is recorded so hideIconFinger() can destroy it when the step changes.
	/// </summary>
	public void showIconFinger(GameObject parent, bool isTween = true, UI_TutorialIconFingerItem.Direction direction = UI_TutorialIconFingerItem.Direction.Right) {
		Logger.info("showIconFinger() parent=" + parent);
		IconFinger.Add(UI_TutorialIconFingerItem.create(parent, isTween, direction));
	}
	
	/// <summary>
	/// Entries already destroyed elsewhere come back null and are skipped; the list is then
	/// emptied.
	/// </summary>
	public void hideIconFinger() {
		Logger.info("hideIconFinger()");
		foreach(GameObject iconFinger in IconFinger) {
			if(iconFinger != null) {
				iconFinger.GetComponent<MyMonoBehaviour>().suicide();
			}
		}
		IconFinger.Clear();
	}

	// 救助ストリーム選択で出す指
	public void showMissionIconFinger(bool isCreate = false)
	{
		// Created only when isCreate is true and none exists. Later calls just reactivate the
		// existing finger and ignore isCreate.
		if(MissionIconFinger == null)
		{
			if(isCreate)
			{
				GameObject parent = UniqueComponent<GlobalMenuController>.Instance.getMissionButton();
				MissionIconFinger = UI_TutorialIconFingerItem.create(parent, true, UI_TutorialIconFingerItem.Direction.Upper);
			}
		}
		else
		{
			MissionIconFinger.SetActive(true);
		}
	}

	// 救助ストリーム選択で出す指
	public void hideMissionIconFinger(bool isDestroy = false)
	{
		// isDestroy removes the finger and forgets it so the next create makes a new one;
		// otherwise it is only deactivated for later reuse.
		if(MissionIconFinger != null)
		{
			if(isDestroy)
			{
				MissionIconFinger.GetComponent<MyMonoBehaviour>().suicide();
				MissionIconFinger = null;
			}
			else
			{
				MissionIconFinger.SetActive(false);
			}
		}
	}

	public void hideIconFinger(int index) {
		Logger.info("hideIconFinger(" + index + ")");
		// Does nothing for an index past the end of the list or a finger that is already inactive.
		// The entry stays in IconFinger until hideIconFinger() empties it.
		if(index >= IconFinger.Count || !IconFinger[index].activeInHierarchy) {
			return;
		}
		IconFinger[index].GetComponent<MyMonoBehaviour>().suicide();
	}
	
	public void hideSupportSelect() {
		// Acts only during the forced tutorial. It removes finger 1 and, when the current menu is
		// the support-select menu, turns on its button filter 4.
		if(!gv.Instance.My.Tutorial.IsForce) {
			return;
		}
		hideIconFinger(1);
		UI_TutorialMission_SupportSelect selectMenu = UniqueComponent<TutorialMenuController>.Instance.getCurrentMenu() as UI_TutorialMission_SupportSelect;
		if(selectMenu != null) {
			selectMenu.setActiveButtonFilter(4, true);
		}
	}
	
	public bool isExplanationStep() {
		if(CurrentProgressData != null) {
			// Reads the step at Step, so it depends on Step staying inside the list while a
			// sequence exists.
			TutorialStepData stepData = CurrentProgressData.StepList[Step];
			return stepData != null && stepData.Type == TutorialType.Explanation;
		} else {
			return false;
		}
	}

	// 救助選択
	private void requestMissionSelect()
	{
		// Passes this object as the listener, so the result arrives in onUpdateTutorialProgress or
		// onUpdateTutorialProgressFailed.
		Logger.info("===updateTutorialProgressRequestMissionSelect===");
		RequestHelper.updateTutorialProgressRequest( this, GameEnum.TutorialType.MissionSelect);
	}

	// 救助選択(onUpdateTutorialProgress)
	public void onUpdateTutorialProgress(UpdateTutorialProgressResponse response)
	{
		Logger.info("===call onUpdateTutorialProgress===");
		// Marks mission select as done for isShowTutorial, which stops offering the tutorial on
		// the mission sub-menus.
		gv.Instance.IsShowedMissionSelect = true;
	}

	// 救助選択(onUpdateTutorialProgressFailed)
	public void onUpdateTutorialProgressFailed(int errorCode)
	{
		Logger.info("===call onUpdateTutorialProgressFailed===");

		// 全体共通で処理されるエラー処理(タイトルバックとリトライ）
		MenuHelper.processCommonError(errorCode, (CommonErrorHelper.Type type) => {
			if (type == CommonErrorHelper.Type.Title) {
				MenuHelper.changeSceneTitle ();
			} else if(type == CommonErrorHelper.Type.Retry) {
				requestMissionSelect();
			}
		});
	}

	public bool isPlayingTutorial()
	{
		// True from the time startProgress builds a sequence until clearProgress runs.
		return( CurrentProgressData != null );
	}
}
