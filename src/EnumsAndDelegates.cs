/// <summary>
/// Enumerations and delegate signatures, with no code of their own. Most enums number their members
/// from 0 in order, so reordering or inserting a member changes the values of those after it.
/// Difficulty starts at 1 (Easy 1, Normal 2, Diffult 3), and GameState sets some values by hand
/// (ShowSucessAnim 1, GameSucess 4, Menu 10, QueryRevive 20), which leaves 0, 3, 8, 9 and 17 to 19
/// without a name. So default(Difficulty) and default(GameState) are 0, which matches no member.
/// The delegates all return void, and delegate_ChangeDirection passes a SlideDirction, a position
/// and a bool.
/// </summary>
public enum AnchorState
{
	None,
	LeftTop,
	RightTop,
	LeftBottom,
	RightBottom
}
public enum ButtonState
{
	Normal,
	TouchIn
}
public enum CameraState
{
	Normal,
	MoveToAim,
	LookAt,
	Follow
}
public enum CoinState
{
	Normal,
	Eating,
	Expired
}
public enum Difficulty
{
	Easy = 1,
	Normal,
	Diffult
}
public enum GameFailType
{
	RushToSea,
	CatchByCatcher,
	ShiQiaoSlideToSea,
	ShiQiaoTiao,
	ShiQiaoHua,
	ShiQiaoDuanCen,
	MuQiaoBanChe,
	MuQiaoShuiChe,
	MuQiaoDuanCen,
	ShiTaiZhuZi,
	ShiTaiDuanCen
}
public enum GameState
{
	ShowSucessAnim = 1,
	ReturnNormal,
	GameSucess = 4,
	GameFail,
	PrepareMenu,
	ActivateGame,
	Menu = 10,
	MenuEndShowLight,
	PrepareRun,
	Normal,
	Pause,
	Waiting,
	Store,
	QueryRevive = 20,
	QueryBuyDrag
}
public enum GestureDirection
{
	Left,
	Right,
	Top,
	Bottom
}
public enum MenuEventState
{
	None,
	Down,
	Move,
	Up
}
public delegate void MoveToStartAim();
public enum PlayerLocationAlign
{
	Left,
	Middle,
	Right
}
public enum RoadTurn
{
	None,
	TwoDirection,
	Left,
	Right
}
public delegate void delegate_AimYChange();
public delegate void delegate_ChangeDirection(SlideDirction newDirection, UnityEngine.Vector3 pos, bool createturn);
public delegate void delegate_FallDown();
public delegate void delegate_GameActived(bool active);
public delegate void delegate_MenuEvent(MenuEvent e);
public delegate void delegate_TotalGoldCountChange(int newGoldCount);
public enum RoadUnitType
{
	BaoXiangPos,
	CiTiePos,
	Floor,
	Revive,
	Coin,
	ShiQiao_Normals,
	ShiQiao_DuanCen,
	ShiQiao_ShiZhuHua,
	ShiQiao_ShiZhuTiao,
	ShiQiao_ShuZhuang,
	ShiQiao_PinJieDuanCenStart,
	ShiQiao_PinJieDuanCenMiddle,
	ShiQiao_PinJieDuanCenEnd,
	MuQiao_Normals,
	MuQiao_DuanCen,
	MuQiao_BanChe,
	MuQiao_ShuiChe,
	ShiTai_Normal,
	ShiTai_DuanCen,
	ShiTai_ZhuZi,
	ZhuangShi_ShuiSong,
	ZhuangShi_ShuZhuang,
	ZhuangShi_DengTa,
	ZhuangShi_DengLong,
	ZhuangShi_ZhuZi
}
public enum ScenceType
{
	ShiQiao,
	MuQiao,
	ShiTai
}
public enum SlideDirction
{
	None,
	Left,
	Right,
	Up,
	Down
}
public enum StoreItemType
{
	BaiBaoXiang,
	CiTie,
	HongJinBi
}
public enum StraightUsage
{
	None,
	O,
	Z
}
