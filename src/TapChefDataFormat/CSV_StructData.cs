/*
 * Holds plain data classes with only public fields and no logic, one per kind of game record: play
 * progress, skills, passives, kitchen items, management, food, shop, prestige, custom parts,
 * characters, restaurants, cards, rewards and achievements. Large or growing amounts use
 * ScottGarland's BigInteger, while counts that cannot go negative use ulong. Fields under a
 * "Buffer" heading carry runtime state beside the table values. Several classes share field names
 * with the SimpleSQL row classes, such as Level, IHave, MGroup, MNum and ICount.
 */
using System;
using ScottGarland;		// for bignumber

namespace TapChefDataFormat
{
	// -------------------------------------------------------------------------
	// play data
	// -------------------------------------------------------------------------
	public class sPlayData
	{
		/// <summary>
		/// Both connect times stay at DateTime.MinValue until something assigns them.
		/// </summary>
		public DateTime LatestConnect;
		public DateTime LatestConnectN;

		// Character Level
		public int CharLevel;
		/// <summary>
		/// Each level is stored next to its own maximum as a separate int.
		/// </summary>
		public int CharLevelMax;
		
		// Cook Level
		public int CookLevel;
		public int CookLevelMax;
		/// <summary>
		/// A BigInteger is used here, while FoodID and the cook level stay plain int.
		/// </summary>
		public BigInteger CookLeftHP;
		public bool BonusCook;
		public int FoodID;

		// Money
		public BigInteger BefCAbil;
		/// <summary>
		/// Each economy value is kept twice, as a Bef* and a Cur* BigInteger.
		/// </summary>
		public BigInteger CurCAbil;
		public BigInteger BefCPrice;
		public BigInteger CurCPrice;
		
		public BigInteger BefCookHP;
		public BigInteger CurCookHP;
		
		public BigInteger BefCookRew;
		public BigInteger CurCookRew;

		// Game Money, Diamond
		public BigInteger GameMoney;
		/// <summary>
		/// Money and prestige are BigInteger, but diamonds are ulong, limited to 0 through 2^64-1.
		/// </summary>
		public BigInteger UseMoney;
		public ulong GameDiamond;
		public ulong UseDiamond;
		public BigInteger GamePrestige;
		public BigInteger UsePrestige;

		// Mission
		public int MissionCount;
		/// <summary>
		/// MissionCount is an int while its maximum is a BigInteger, so the two differ in width.
		/// </summary>
		public BigInteger MissionCountMax;

		// Other Tools
		public BigInteger PlayTime;
		public BigInteger TapCount;
		/// <summary>
		/// The activity counters are ulong and cannot hold negative values.
		/// </summary>
		public ulong CookingCount;
		public ulong NewResCount;
		public ulong BonusCount;
		public ulong DrinkCount;
		public ulong AdsCount;
		public BigInteger CurManage;
		public ulong ConnectCount;

		/// <summary>
		/// The attendance fields are plain ints, unlike the wider counters above.
		/// </summary>
		public int AttendGrade;
		public int AttendCount;
		public int AttendContCount;
		public int AttendGet;
	}
	
	// -------------------------------------------------------------------------
	// skill data
	// -------------------------------------------------------------------------
	public class sSkillData
	{
		public int ID;
		public string Path;
		public string Name;
		public string Desc;

		public int EfcType;
		public int BaseEfc;
		public int AddEfc;
		public int SkillTime;
		public int ReuseTime;

		/// <summary>
		/// The price starts as a BigInteger with a float multiplier beside it, and CurPrice under
		/// Buffer is a separate field that whoever updates Level must also update.
		/// </summary>
		public BigInteger BasePrice;
		public float MulPrice;

		// Buffer
		public BigInteger CurPrice;
		/// <summary>
		/// Level and UseCount are runtime buffer values, not table values.
		/// </summary>
		public int Level;
		public int UseCount;
	}
	
	// -------------------------------------------------------------------------
	// passive data
	// -------------------------------------------------------------------------
	public class sPasvData
	{
		public int ID;
		public string Path;
		public string Name;
		public string Desc;
		/// <summary>
		/// OpenLv is stored beside the passive's effect and price fields.
		/// </summary>
		public int OpenLv;

		public int EfcType;
		public int BaseEfc;
		public int AddEfc;

		/// <summary>
		/// Passive prices are int here, not BigInteger as in sSkillData.
		/// </summary>
		public int BasePrice;
		public int AddPrice;

		// Buffer
		public int Level;
	}

	// -------------------------------------------------------------------------
	// kitchen data
	// -------------------------------------------------------------------------
	public class sKitchenData
	{
		public int ID;
		public int TYPE;
		public int NUM;
		/// <summary>
		/// BAnim is the only bool among the kitchen item's fields.
		/// </summary>
		public bool BAnim;

		/// <summary>
		/// BuyPrice is ulong here, as it is in sCustomPData, sCustomCData and sResData.
		/// </summary>
		public ulong BuyPrice;

		public int EfcType;
		public int SubType;
		public int EfcValue;
		/// <summary>
		/// IHave matches the KitchenData column of the same name, which defaults to 1.
		/// </summary>
		public int IHave;
	}
	
	// -------------------------------------------------------------------------
	// manage data
	// -------------------------------------------------------------------------
	public class sManageData
	{
		public int ID;
		public string Path;
		public string Name;
		public int BonusTime;

		/// <summary>
		/// These are BigInteger, while the same-named ManageData columns are stored as strings.
		/// </summary>
		public BigInteger BaseBonus;
		public BigInteger AddBonus;
		public BigInteger CurBonus;

		public BigInteger BasePrice;
		public BigInteger CurPrice;

		// Buffer
		public int Level;
	}

	// -------------------------------------------------------------------------
	// food data
	// -------------------------------------------------------------------------
	public class sFoodData
	{
		public int ID;
		public string Path;
		public string Name;

		/// <summary>
		/// The array is null until assigned; FoodData keeps the same counters as five columns,
		/// CntStep0 to CntStep4.
		/// </summary>
		public int[] arCntStep;

		// Buffer
		public int CurStep;
	}

	// -------------------------------------------------------------------------
	// shop data
	// -------------------------------------------------------------------------
	public class sShopData
	{
		public int ID;
		public string Path;
		public string Name;
		public string Desc;
		public int ShopType;

		public int ItemType;
		public int SubType;
		
		public int SortOrder;

		/// <summary>
		/// The SKU is kept as a plain string beside the shop IDs.
		/// </summary>
		public string ItemSKU;

		public int BuyMulti;
		public int BuyType;

		/// <summary>
		/// Two price fields exist: a float BuyPrice and an int BuyPriceKO.
		/// </summary>
		public float BuyPrice;
		public int BuyPriceKO;

		/// <summary>
		/// ItemCount and BuyCount are separate ints.
		/// </summary>
		public int ItemCount;
		public int BuyCount;
	}
	
	// -------------------------------------------------------------------------
	// shop upgrade data
	// -------------------------------------------------------------------------
	public class sShopUpgradeData
	{
		public int ID;
		public int EfcType;

		public int BaseEfc;
		public int AddEfc;

		public int BasePrice;
		public int AddPrice;
		
		/// <summary>
		/// MaxLevel is stored with the record, and the buffer fields below hold the current state.
		/// </summary>
		public int MaxLevel;

		// Buffer
		public int CurEfc;
		/// <summary>
		/// CurPrice is an int here, unlike the BigInteger prices in sPrestigeData.
		/// </summary>
		public int CurPrice;
		public int Level;
	}

	// -------------------------------------------------------------------------
	// prestige data
	// -------------------------------------------------------------------------
	public class sPrestigeData
	{
		public int ID;
		public string Path;
		public string Name;
		public int MaxLevel;
		public int SortOrder;

		public int EfcType;
		public int SubType;
		public int BaseEffect;
		public int AddEffect;

		/// <summary>
		/// Prestige pricing carries an additive BigInteger, AddPrice, and a float multiplier,
		/// MulPrice, beside its base.
		/// </summary>
		public BigInteger BasePrice;
		public BigInteger AddPrice;
		public float MulPrice;

		// Buffer
		public BigInteger CurPrice;
		/// <summary>
		/// Level belongs to the buffer and is tracked against MaxLevel above.
		/// </summary>
		public int Level;
	}

	// -------------------------------------------------------------------------
	// custompart data
	// -------------------------------------------------------------------------
	public class sCustomPData
	{
		public int ID;
		/// <summary>
		/// MGroup and MNum match the CustomPData columns, which have no default.
		/// </summary>
		public int MGroup;
		public int MNum;

		public string Path;
		public string Name;
		public int SortOrder;

		public int EfcType;
		public int SubType;
		public int EfcValue;

		public ulong BuyPrice;

		public int IHave;
	}

	// -------------------------------------------------------------------------
	// customchar data
	// -------------------------------------------------------------------------
	public class sCustomCData
	{
		public int ID;
		public string Path;
		public string Name;
		public int SortOrder;

		public int EfcType;
		public int SubType;
		public int EfcValue;
		
		public ulong BuyPrice;

		// path of custom parts
		public string Hair;
		public string Eyes;
		public string Mouth;
		public string Body;
		public string Acc;
		public string Tools;
		
		// customized skin color
		public int ISkinRed;
		public int ISkinGreen;
		public int ISkinBlue;

		public int ISkinShadowRed;
		public int ISkinShadowGreen;
		public int ISkinShadowBlue;

		public int IHave;
	}

	// -------------------------------------------------------------------------
	// resou data
	// -------------------------------------------------------------------------
	public class sResData
	{
		public int ID;
		public string Path;
		public string Name;
		public int NeedLv;

		public ulong BuyPrice;
		public int BGColor;

		/// <summary>
		/// Up to three effects are stored as numbered triples of type, subtype and value.
		/// </summary>
		public int EfcType1;
		public int SubType1;
		public int EfcValue1;

		public int EfcType2;
		public int SubType2;
		public int EfcValue2;

		public int EfcType3;
		public int SubType3;
		public int EfcValue3;

		public int IHave;
	}

	// -------------------------------------------------------------------------
	// card data
	// -------------------------------------------------------------------------
	public class sCardData
	{
		public int ID;
		public string Path;
		public string Name;
		public string Desc;

		public int BGColor;
		/// <summary>
		/// RewPrs is a BigInteger, while every effect value is an int.
		/// </summary>
		public BigInteger RewPrs;

		public int EfcType1;
		public int SubType1;
		public int EfcValue1;
		
		public int EfcType2;
		public int SubType2;
		public int EfcValue2;
		
		public int EfcType3;
		public int SubType3;
		public int EfcValue3;
		
		/// <summary>
		/// Two numbered condition pairs follow the three effect triples.
		/// </summary>
		public int CondType1;
		public int CondValue1;

		public int CondType2;
		public int CondValue2;
		
		public int IHave;
	}

	// -------------------------------------------------------------------------
	// cardfood data
	// -------------------------------------------------------------------------
	public class sCardFoodData
	{
		public int ID;
		public string Path;
		public string Name;
		public string Desc;
		
		public int BGColor;
		public int Step;
		public int Num;

		public int EfcType1;
		public int SubType1;
		public int EfcValue1;
		
		public int EfcType2;
		public int SubType2;
		public int EfcValue2;
		
		public int EfcType3;
		public int SubType3;
		public int EfcValue3;
		
		/// <summary>
		/// CondValue has no matching CondType, unlike the numbered second pair.
		/// </summary>
		public int CondValue;
		
		public int CondType2;
		public int CondValue2;
		
		public int IHave;
	}

	// -------------------------------------------------------------------------
	// noti rew data
	// -------------------------------------------------------------------------
	public class sNotiRewData
	{
		public int ID;
		public string Path;
		public string Desc;

		public int RewType;
		/// <summary>
		/// Two reward counts, RewCntS and RewCntL, share one RewType.
		/// </summary>
		public int RewCntS;
		public int RewCntL;
		
		/// <summary>
		/// ICount matches the NotiRewData column of the same name.
		/// </summary>
		public int ICount;
	}
	
	// -------------------------------------------------------------------------
	// achieve reward data
	// -------------------------------------------------------------------------
	public class sAchieveData
	{
		public int ID;
		public string Name;

		public int CondType;
		/// <summary>
		/// Three base conditions and one additive step are ints, while TargetCond is ulong.
		/// </summary>
		public int BaseCond1;
		public int BaseCond2;
		public int BaseCond3;
		public int AddCond;
		public ulong TargetCond;

		public int Level;
		public int MaxLevel;
		/// <summary>
		/// RewCnt is ulong, and IHave matches the AchieveData column of the same name, which
		/// defaults to 1.
		/// </summary>
		public ulong RewCnt;
		public int IHave;
	}

	// -------------------------------------------------------------------------
	// misc data
	// -------------------------------------------------------------------------
	public class ApkInfoFormat
	{
		/// <summary>
		/// The version is a string, so any comparison needs parsing.
		/// </summary>
		public string AppVer;
	}

	public class TimeInfoFormat
	{
		/// <summary>
		/// Server time is held as a string and must be parsed before it is used as a DateTime.
		/// </summary>
		public string ServerTime;
	}
}
