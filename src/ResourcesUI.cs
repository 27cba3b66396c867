/// <summary>
/// Prefabs of the "UI" collection, matched by member name with the AssetName of each prefab.
/// </summary>
public enum ResourcesUI
{
	CanvasNoAd,
	CanvasRate,
	CanvasEvent,
	CanvasMessageSimple,
	CanvasMessage,
	HighlightRectangle,
	HighlightCircle,
	DraggableItem,
	CanvasSettings,
	CanvasHowToPlayMenu,
	TutoHandUI,
	CanvasRecruitTavern,
	HighlightMedium,
	CanvasOverTime,
	CanvasChooseBenediction,
	FlyingCoin,
	CanvasTavern,
	HighlightWide,
	CanvasConfirmation,
	DailyChestPubPopup,
	HighlightSmall,
	CanvasSanctuary,
	SummonRoom,
	LeaderLootCanvas,
	CanvasMessageShop,
	CanvasTutoMessage
}
