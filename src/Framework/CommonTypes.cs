/*
 * Declares shared delegate signatures for taps, tap points, tutorial stage changes, Twitter
 * requests and a closed video ad, plus enums for tutorial steps, quest and reward kinds, money and
 * product types, and ad impression errors. The delegates hold no behavior; they only fix the
 * parameter lists that event sources and their handlers must agree on. The using directive is here
 * for ArrayList in the home timeline callback.
 */
using System.Collections;

public delegate void TapAction (UnityEngine.Vector2 pos);
public delegate void TapPointsReceivedAction (int totalPoints);
public delegate void TutorialStageChangedAction (TutorialStages stage);
public enum TimeMachineMod
{
	OldGame,
	NewGame,
	None	
}
public delegate void TwitterHomeTimelineFailedAction (string pError);
/// <summary>
/// The result arrives as an untyped ArrayList, so a handler must cast each element itself.
/// </summary>
public delegate void TwitterHomeTimelineReceivedAction (ArrayList result);
public delegate void TwitterLoginAction ();
public delegate void TwitterLoginFailedAction (string pError);
public delegate void TwitterPostAction ();
public delegate void TwitterPostFailedAction (string pError);
public delegate void TwitterRequestDidFailEventAction ( string pError );
public delegate void TwitterRequestDidFinishEventAction ( object result );
public delegate void VideoAdClosedEventAction ();
//типы полезных предметов(не влияющих на игру)
public enum ToolsEffect
{
	Effect1,
	Effect2,
	Effect3,
	Effect4,
	Effect5,
	Effect6,	
	Effect7,
	Effect8,
	Effect9
}
//типы трофеев
public enum TrophyType
{
	Money,
	Exp,
	CollectionItem
}
//типы стрелок(для обучения)
public enum TutorialArrowType
{
	VerticalTapHere,
	VerticalTapHere1,
	HorizontalTapHere1,
	HorizontalTapHere,
	VerticalLookHere,
	HorizontalLookHere
}
//стадии обучения
public enum TutorialStages
{
	SHOW_TUTORIAL1_WINDOW,
	SHOW_TUTORIAL2_WINDOW,
	CLICK_ON_CASTLE_1,
	WAIT_CLICK_ON_LIVING_ROOM,
	SHOW_PINCH_TUTORIAL_WINDOW,
	SHOW_TUTORIAL4_WINDOW,
	CLICK_ON_BEAR,
	SHOW_TUTORIAL5_WINDOW,
	CLICK_ON_TOOL,
	TOOL_CLICKED,
	SHOW_TUTORIAL6_WINDOW,
	SEARCH_IN_LIVINGROOM,
	SHOW_TUTORIAL7_WINDOW,
	CLICK_ON_GLOVE,
	CLICK_ON_INVENTORY,
	USE_ON_GLOVE,
	CLOSE_INVENTORY,
	SHOW_TUTORIAL8_WINDOW,
	SHOW_TUTORIAL9_WINDOW,
	KILL_MONSTER,
	CLICK_ON_QUEST_ICON,
	CLICK_ON_CASTLE_2,
	CLICK_ON_BUTLERS_ROOM,
	SEARCH_IN_BUTLERS_ROOM,
	SHOW_QUEST_COMPLETED_ICONS,
	SHOW_TUTORIAL10_WINDOW,
	SHOW_TUTORIAL11_WINDOW,
	CLICK_ON_BANK_ICON,
	SHOW_TUTORIAL12_WINDOW,
	SHOW_TUTORIAL13_WINDOW,
	TUTORIAL_COMPLETED,
	SHOW_TUTORIAL14_WINDOW,
	CLICK_ON_TREE,
	CLICK_ON_UPGRADE_BUTTON,
	SHOW_TUTORIAL15_WINDOW
}
namespace Framework
{
	public enum QuestType
	{
	    search, //поиск предмета
		charge,	//зарядить бомбу
		open_room, //открыть дверь
		kill_mob,  //убить курка
		generic,
		open_portal, //открыть портал
		open_cript, //открыть строгбокс
		animate_object
	}
	public enum RewardType
	{
		Silver,
		Exp,
		Item,
		StuffItem//камушек,чешуйка и др. хлам
	}
}
namespace ChartboostSDK
{
	/// <summary>
	/// The values are explicit numeric codes. The number 7 is not assigned, so casting 7 to this
	/// enum gives an unnamed value rather than a failure.
	/// </summary>
	public enum CBImpressionError
	{
		Internal = 0,
		InternetUnavailable = 1,
		TooManyConnections = 2,
		WrongOrientation = 3,
		FirstSessionInterstitialsDisabled = 4,
		NetworkFailure = 5,      
		NoAdFound = 6,
		ImpressionAlreadyVisible = 8,
		NoHostActivity = 9,
		UserCancellation = 10
	}
}
namespace Framework
{
	public enum ProductMoneyType 
	{
		silver,
		gold
	}
}
namespace mp
{
	/// <summary>
	/// NotSent is 0, so it is the default value of a new or unset field of this type.
	/// </summary>
	public enum MessageStatus
	{
	  /// Надо отправить
	  NotSent,
	  /// Отправлено, ожидается подтверждение от IAP сервера
	  Pending,
	  /// IAP сервер подтвердил транзакцию, можно начислять товар
	  Billed,
	  /// Предоставить Google Play не удалось транзакцию провести
	  Failed,
	}
}
namespace mp
{
	/// <summary>
	/// Consumable is 0 and so is the default for an unset field.
	/// </summary>
	public enum ProductType
	{
	  Consumable,
	  /// не расходуемый
	  NonConsumable,
	  /// на время
	  Subscription,
	}
}
