/// <summary>
/// Named choices the game passes around: sound effects, popups, buttons, labels, boost kinds, ball
/// unlock and rewarded video kinds, and request IDs. Members number from 0 in the order declared,
/// so inserting or reordering one renumbers every member after it, along with any value Unity has
/// serialized for a field of that type.
/// </summary>
public enum SoundName
{
    StartLevel, AskContinue, Lose, Win, Bomb, Collect, ButtonClick, Warning, Col, Laser, Star1, Star2, Star3
}

public enum PopupName
{
    PopupSetting, PopupQuit, PopupShop, PopupHowToPlay, PopupContinue, PopupFailed, PopupResult, PopupMainMenu,
    PopupOffer, PopupDailyGift, PopupWaiting, PopupPause, PopupIngame, PopupRateUs
}

public enum ButtonName
{
    ButtonSound, ButtonMusic, ButtonVibrate, ButtonSetting, ButtonClose, ButtonStart, ButtonRetry, ButtonLeaderboard,
    ButtonAchievement, ButtonRemoveAds, ButtonRestorePurchase, ButtonResume, ButtonShare, ButtonRate, ButtonQuit,
    Button5Star, Button4Star, ButtonCloseRateUs, ButtonPause, ButtonRestart, ButtonShop, ButtonNextLevel, ButtonMoreGame,
    ButtonShopBall, ButtonClassic, Button100Balls, ButtonReward, ButtonMainMenu, ButtonHowToPlay, ButtonOffer
}

public enum LabelName
{
    LabelScore, LabelHighScore, LabelStage, LabelAllDiamond, LabelAllStar
}

/// <summary>
/// Has no members, so a value of this type is 0 unless a number is cast to it.
/// </summary>
public enum UIState
{
}

public enum BOOST_TYPE
{
    LIGHTING, ADDBALL, REMOVE_BOTTOM_LINE, PLACE_4_RAYS, IRONBLOCK
}

public enum BALL_UNLOCK_TYPE
{
    DIAMOND, VIDEO
}

public enum RewardVideoType
{
    GET_DIAMOND, CONTINUE, UNLOCK_BALL
}

public enum RequestID
{
    RQ_GETUSER, RQ_CREATEUSER
}
