// Enums of the game that the scripts name; values as the scripts rely on them.

public enum resourceState { RES_STATE_NOT_DEFINED = 0, RES_STATE_NOT_NEEDED = 1, RES_STATE_PRESENT_BOUGHT = 2, RES_STATE_MISSING_BOUGHT = 3, RES_STATE_MISSING_NOT_BOUGHT = 4, RES_STATE_PRESENT_NOT_BOUGHT = 5, RES_STATE_INTEGRAL = 6 }

/// <summary>
/// No member has the value 2, so a stored or cast 2 becomes an unnamed gameLevels value that
/// matches none of these four names.
/// </summary>
public enum gameLevels { levelDesert = 0, levelTajikistan = 1, levelHangar = 3, levelRuins = 4 }

/// <summary>
/// Members with no explicit value count up from 0 in the order written, so inserting or reordering
/// a name shifts the integer of every name after it.
/// </summary>
public enum menuStates { GAME_INTRO, WEAPON_LIST, WEAPON_INFO, WEAPON_PREVIEW, SR_MAP }

public enum overlays { OVER_NONE, OVER_HELP, OVER_OPTIONS, OVER_SORT, OVER_CAREER }

public enum resourceLoadingMode { RESMODE_GET_FROM_WEB_BUNDLES }

/// <summary>
/// PackageDefault is 0, which is what a new field or array entry of this type holds until it is
/// set.
/// </summary>
public enum packages { PackageDefault, Package1, Package2, Package3, Package4, Package5, Package6, Package7, Package8, Package9 }

public enum weaponTypes { WEAP_TYPE_HANDGUNS, WEAP_TYPE_ASSAULT_RIFLES, WEAP_TYPE_MACHINEGUNS, WEAP_TYPE_SNIPER_RIFLES }

public enum sortWeapType { SORT_TYPE_ALL, SORT_TYPE_HANDGUNS, SORT_TYPE_ASSAULT_RIFLES, SORT_TYPE_MACHINEGUNS, SORT_TYPE_SNIPER_RIFLES }

public enum sortWeapAvailability { SORT_AV_ALL, SORT_AV_OWNED, SORT_AV_NOT_OWNED }

public enum eWindowType { WIN_UNDEF, WIN_QUIT, WIN_RESET_CAREER, WIN_FORCE_DOWNLOAD, WIN_CAREER_NO_ACKNOW }

public enum messageStates { MESSAGE_OFF, MESSAGE_FADING_IN, MESSAGE_DISPLAYED, MESSAGE_FADING_OUT, MESSAGE_FADING_OUT_FAST }

/// <summary>
/// countDownBasic is the only member and equals 0, so it is also what an unset field of this type
/// holds.
/// </summary>
public enum gameModes { countDownBasic }

/// <summary>
/// NONE is 0, the value of an unset field of this type.
/// </summary>
public enum scoreTargetTypes { NONE, SHORT_RANGE_BASIC }

public enum humanTargetTypes { TYPE_TERRORIST, TYPE_CIVILIAN }

public enum states { UP, FALLING, DOWN, RAISING }

public enum eSoldierState { BinocDown, BinocUp, SayingYes, SayingNo, SayingSomething }

public enum eTalkHitType { None, GoodHit, DoubleHit, MissHit, CrazyHit, GoodScore }

public enum eWeaponState { Ready, MovingClose, MovingAway, ZoomGesture, KickBack, KickBackRet, MovingToReload, Reloading, MovingFromReload }

public enum eCurrShootMode { SingleMode, SemiMode, FullMode }

public enum eMuzzleFlashes { AutomaticGuns, Handguns }

public enum eKickBacks { HandGun, AutomaticRifle, NoKickBack }

public enum optics { OPTICS_NONE, OPTICS_ACOG, OPTICS_PSO, OPTICS_G36, OPTICS_HOLE, OPTICS_X8 }

public enum eScaleBehavior { ResizeFreeAspect }

public enum eCurrOnlineStorage { OpenFeint }

public enum eCurrControlType { TiltControl, JoystickControl }
