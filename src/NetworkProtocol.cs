/*
 * Fixed length and count limits shared by network messages, plus store and publisher enums. The
 * NETDEF members are const, so the compiler copies their values into every place that reads them.
 * The string lengths run from 3 to 255, the per-record counts from 3 to 30, and the payment
 * parameter lengths from 16 to 4096.
 */
using UnityEngine;
using System.Security.Cryptography;

public static class NETDEF
{
	public const int	FLATFORM_MAX_LENGTH			= 5;
	public const int	IP_MAX_LENGTH				= 30;
	public const int	ID_MAX_LENGTH				= 50;
	public const int	VERSION_MAX_LENGTH			= 10;
	public const int	URL_MAX_LENGTH				= 255;
	public const int	ICONNAME_MAX_LENGTH			= 20;
	public const int	COUNTRYCODE_MAX_LENGTH		= 3;
	
	public const int	INFO_MAX_LENGTH				= 100;
	
	/// <summary>
	/// Per-record counts: heroes in a deck, equipment and skill slots per hero, and the item slots
	/// for rewards, dungeons, expeditions and the shop.
	/// </summary>
	public const int	DECK_MAXHERO_COUNT						= 5;
	public const int	HERO_MAXEQUIP_COUNT						= 6;
	public const int 	HERO_MAXSKILL_COUNT						= 6;
	public const int 	FIELDLOOPREWARD_MAXITEM_COUNT			= 6;
	public const int	DAILYDUNGEON_MAXDAY_COUNT				= 6;
	public const int 	DAILYDUNGEON_MAXITEM_COUNT				= 5;
	public const int	EXPEDITION_MAXITEM_COUNT				= 5;
	public const int	SHOP_MAXSALEITEM_COUNT					= 24;
	public const int	TREASUREBOX_HEARTS_MAX					= 4;

	/// <summary>
	/// Caps on mail rewards and on how many items one enhance or sell request carries.
	/// </summary>
	public const int	MAIL_MAXREWARD_COUNT					= 3;
	public const int	SENDITEMENHANCE_MAXITEM_COUNT			= 30;	
	public const int	SENDITEMSELL_MAXITEM_COUNT				= 30;
	
	public const int	RECEIVE_HEROINFO_MAX_LENGTH				= 200;
	
	public const int	PAYINFO_PARAM1_MAX_LENGTH				= 1024;
	public const int	PAYINFO_PARAM2_MAX_LENGTH				= 4096;
	public const int	PAYINFO_PARAM3_MAX_LENGTH				= 16;
}

public enum E_STORE_TYPE
{
	None							= 0,
	Googleplay						= 1,
	IOS								= 2,
}

public enum E_PUBLISH_TYPE
{
	None							= 0,	
	Weldato							= 1,					
}
