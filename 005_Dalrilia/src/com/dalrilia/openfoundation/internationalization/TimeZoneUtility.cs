/*
 * Maps Windows time zone names and numeric codes to tz-database names, and turns those names into
 * XPTimeZone and DaylightRule objects taken from hard-coded tables. All state is static. Field
 * initializers fill the name arrays and the pair arrays. The static constructor then reads the
 * registry's time zone subkeys into a Std-name-to-Index table and copies the pair arrays into a
 * name-keyed lookup and an index-keyed lookup. GetTimeZoneByNameOrCode turns an all-digit string
 * into a tz name by its position in an array picked by the OS major version, and
 * GetTimeZoneByTZName then selects a preset offset in ticks, label and rule name.
 * GetAvailableTimeZones maps an exact tick offset back to the tz names that have it.
 */
namespace com.dalrilia.openfoundation.internationalization
{
	using System;
	using com.dalrilia.openfoundation.util;
	using Microsoft.Win32;
	using System.Collections.Specialized;
	using System.Collections;

	/// <summary>
	/// Holds only static members and is never instantiated by the code here, so its public members
	/// can still be reached only from this assembly. GetAvailableTimeZones and the
	/// AvailableTimeZones getter have no try block. Every other method catches any exception and
	/// throws whatever XPException.GetInstance returns for it, so a failing lookup surfaces as that
	/// object rather than as the raw framework exception.
	/// </summary>
	internal class TimeZoneUtility
	{

		/// <summary>
		/// Pairs a Windows zone name such as "Pacific Standard Time" with a tz-database name. Being
		/// private, it is read only by the static constructor, which copies each pair into
		/// winXPTimeZoneToTZTimeZoneDictionary. Editing an entry in winXPTimeZoneToTZTimeZone
		/// therefore changes that dictionary, and nothing else in this class.
		/// </summary>
		private struct winXPTimeZoneToTZTimeZoneMap
		{
			/// <summary>
			/// Copies the two strings exactly as given, with no trimming or case change. The
			/// StringDictionary that later receives them ignores key case anyway, so the case
			/// written in the pair array does not affect lookups.
			/// </summary>
			public winXPTimeZoneToTZTimeZoneMap(string winXPTimeZone, string tzTimeZone)
			{
				this.winXPTimeZone = winXPTimeZone;
				this.tzTimeZone = tzTimeZone;
			}

			/// <summary>
			/// Becomes a StringDictionary key, and those keys are matched without regard to case,
			/// so "pacific standard time" finds the same entry as "Pacific Standard Time". Two
			/// array entries that differ only in letter case would make the static constructor's
			/// Add throw and stop type initialization.
			/// </summary>
			internal string winXPTimeZone;
			/// <summary>
			/// Returned as the dictionary value. It is a tz-database name such as
			/// "America/Los_Angeles", the same form that GetTimeZoneByTZName switches on, so the
			/// two can be chained directly.
			/// </summary>
			internal string tzTimeZone;
		}

		/// <summary>
		/// Same pairing as the struct above, but keyed by one of the integer constants declared
		/// below. The static constructor copies every pair into winXPTimeZoneIndexToTZTimeZoneTable
		/// and does not read the array again.
		/// </summary>
		private struct winXPTimeZoneIndexToTZTimeZoneMap
		{
			/// <summary>
			/// Stores the index and tz name as given. Nothing here checks that the index is one of
			/// the declared constants or that it is non-negative.
			/// </summary>
			public winXPTimeZoneIndexToTZTimeZoneMap(int winXPTimeZoneIndex, string tzTimeZone)
			{
				this.winXPTimeZoneIndex = winXPTimeZoneIndex;
				this.tzTimeZone = tzTimeZone;
			}

			/// <summary>
			/// Boxed as an int when added to the Hashtable. A lookup matches only a boxed int of
			/// the same value: a long 4 or the string "4" finds nothing, because Hashtable compares
			/// keys with Equals.
			/// </summary>
			internal int winXPTimeZoneIndex;
			internal string tzTimeZone;
		}

		/// <summary>
		/// Relative path that the static constructor opens under HKEY_LOCAL_MACHINE. Each subkey
		/// beneath it is expected to carry an "Std" value and an "Index" value, which become a key
		/// and value of winTimeZoneNameToTimeZoneIndexTable.
		/// </summary>
		private const String REGISTRY_TIMEZONES_KEY = "SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion\\Time Zones";
		
		/// <summary>
		/// Integer keys for winXPTimeZoneIndexToTZTimeZone, one per Windows zone name. All 74
		/// values in this block are distinct, and that matters: Hashtable.Add in the static
		/// constructor throws on a repeated key, and a failed static constructor makes the whole
		/// type unusable. GetTZNameFromTimeZoneCode does not use these constants; it indexes its
		/// two name arrays by position.
		/// </summary>
		internal const int AfghanistanStandardTime = 175;
		internal const int AlaskanStandardTime = 3;
		internal const int ArabStandardTime = 150;
		internal const int ArabianStandardTime = 165;
		internal const int ArabicStandardTime = 158;
		internal const int AtlanticStandardTime = 50;
		internal const int AUSCentralStandardTime = 245;
		internal const int AUSEasternStandardTime = 255;
		internal const int AzoresStandardTime = 80;
		internal const int CanadaCentralStandardTime = 25;
		internal const int CapeVerdeStandardTime = 83;
		internal const int CaucasusStandardTime = 170;
		internal const int CenAustraliaStandardTime = 250;
		internal const int CentralAmericaStandardTime = 33;
		internal const int CentralAsiaStandardTime = 195;
		internal const int CentralEuropeStandardTime = 95;
		internal const int CentralEuropeanStandardTime = 100;
		internal const int CentralPacificStandardTime = 280;
		internal const int CentralStandardTime = 20;
		internal const int ChinaStandardTime = 210;
		/// <summary>
		/// Zero is a valid key here. The Hashtable stores the boxed value 0, which is distinct from
		/// a missing entry, since the indexer reports a missing entry as null.
		/// </summary>
		internal const int DatelineStandardTime = 0;
		internal const int EAfricaStandardTime = 155;
		internal const int EAustraliaStandardTime = 260;
		internal const int EEuropeStandardTime = 115;
		internal const int ESouthAmericaStandardTime = 65;
		internal const int EasternStandardTime = 35;
		internal const int EgyptStandardTime = 120;
		internal const int EkaterinburgStandardTime = 180;
		internal const int FijiStandardTime = 285;
		internal const int FLEStandardTime = 125;
		internal const int GMTStandardTime = 85;
		internal const int GreenlandStandardTime = 73;
		internal const int GreenwichStandardTime = 90;
		internal const int GTBStandardTime = 130;
		internal const int HawaiianStandardTime = 2;
		internal const int IndiaStandardTime = 190;
		internal const int IranStandardTime = 160;
		internal const int JerusalemStandardTime = 135;
		internal const int KoreaStandardTime = 230;
		internal const int MexicoStandardTime = 30;
		internal const int MidAtlanticStandardTime = 75;
		internal const int MountainStandardTime = 10;
		internal const int MyanmarStandardTime = 203;
		internal const int NCentralAsiaStandardTime = 201;
		internal const int NepalStandardTime = 193;
		internal const int NewZealandStandardTime = 290;
		internal const int NewfoundlandStandardTime = 60;
		internal const int NorthAsiaEastStandardTime = 227;
		internal const int NorthAsiaStandardTime = 207;
		internal const int PacificSAStandardTime = 56;
		internal const int PacificStandardTime = 4;
		internal const int RomanceStandardTime = 105;
		internal const int RussianStandardTime = 145;
		internal const int SAEasternStandardTime = 70;
		internal const int SAPacificStandardTime = 45;
		internal const int SAWesternStandardTime = 55;
		internal const int SamoaStandardTime = 1;
		internal const int SEAsiaStandardTime = 205;
		internal const int MalayPeninsulaStandardTime = 215;
		internal const int SouthAfricaStandardTime = 140;
		internal const int SriLankaStandardTime = 200;
		internal const int TaipeiStandardTime = 220;
		internal const int TasmaniaStandardTime = 265;
		internal const int TokyoStandardTime = 235;
		internal const int TongaStandardTime = 300;
		internal const int USEasternStandardTime = 40;
		internal const int USMountainStandardTime = 15;
		internal const int VladivostokStandardTime = 270;
		internal const int WAustraliaStandardTime = 225;
		internal const int WCentralAfricaStandardTime = 113;
		internal const int WEuropeStandardTime = 110;
		internal const int WestAsiaStandardTime = 185;
		internal const int WestPacificStandardTime = 275;
		internal const int YakutskStandardTime = 240;

		/// <summary>
		/// Tick count of midnight on 1 January 1970 with an unspecified DateTimeKind, which is
		/// 621355968000000000. A Unix-epoch millisecond count m corresponds to EPOCH_IN_TICKS +
		/// MilliSecondsToTicks(m). For example, 1000 ms gives 621355968000000000 + 10000000.
		/// </summary>
		public static long EPOCH_IN_TICKS = new System.DateTime(1970, 1, 1, 0, 0, 0).Ticks;
		/// <summary>
		/// Marker meaning "no time zone". GetTimeZoneByNameOrCode compares against it with string
		/// value equality before its digit check, and GetTimeZoneByTZName has a matching "-1" arm
		/// that yields null. IsNumeric also rejects "-1" because of its minus sign, so the marker
		/// is never converted into an array position.
		/// </summary>
		private static string DEFAULT_TIME_ZONE = "-1";

        // Stores all timezones supported in the DS
        private static string[] availableTimeZones = {
														 "Africa/Algiers",
														 "Africa/Luanda",
														 "Africa/Porto-Novo",
														 "Africa/Gaborone",
														 "Africa/Ouagadougou",
														 "Africa/Bujumbura",
														 "Africa/Douala",
														 "Atlantic/Cape_Verde",
														 "Africa/Bangui",
														 "Africa/Ndjamena",
														 "Indian/Comoro",
														 "Africa/Kinshasa",
														 "Africa/Lubumbashi",
														 "Africa/Brazzaville",
														 "Africa/Abidjan",
														 "Africa/Djibouti",
														 "Africa/Cairo",
														 "Africa/Malabo",
														 "Africa/Asmera",
														 "Africa/Addis_Ababa",
														 "Africa/Libreville",
														 "Africa/Banjul",
														 "Africa/Accra",
														 "Africa/Conakry",
														 "Africa/Bissau",
														 "Africa/Nairobi",
														 "Africa/Maseru",
														 "Africa/Monrovia",
														 "Africa/Tripoli",
														 "Indian/Antananarivo",
														 "Africa/Blantyre",
														 "Africa/Bamako",
														 "Africa/Timbuktu",
														 "Africa/Nouakchott",
														 "Indian/Mauritius",
														 "Indian/Mayotte",
														 "Africa/Casablanca",
														 "Africa/El_Aaiun",
														 "Africa/Maputo",
														 "Africa/Windhoek",
														 "Africa/Niamey",
														 "Africa/Lagos",
														 "Indian/Reunion",
														 "Africa/Kigali",
														 "Atlantic/St_Helena",
														 "Africa/Sao_Tome",
														 "Africa/Dakar",
														 "Indian/Mahe",
														 "Africa/Freetown",
														 "Africa/Mogadishu",
														 "Africa/Johannesburg",
														 "Africa/Khartoum",
														 "Africa/Mbabane",
														 "Africa/Dar_es_Salaam",
														 "Africa/Lome",
														 "Africa/Tunis",
														 "Africa/Kampala",
														 "Africa/Lusaka",
														 "Africa/Harare",
														 "Antarctica/Casey",
														 "Antarctica/Davis",
														 "Antarctica/Mawson",
														 "Indian/Kerguelen",
														 "Antarctica/DumontDUrville",
														 "Antarctica/Syowa",
														 "Antarctica/Vostok",
														 "Antarctica/Palmer",
														 "Antarctica/McMurdo",
														 "Asia/Kabul",
														 "Asia/Yerevan",
														 "Asia/Baku",
														 "Asia/Bahrain",
														 "Asia/Dhaka",
														 "Asia/Thimphu",
														 "Indian/Chagos",
														 "Asia/Brunei",
														 "Asia/Rangoon",
														 "Asia/Phnom_Penh",
														 "Asia/Harbin",
														 "Asia/Shanghai",
														 "Asia/Chongqing",
														 "Asia/Urumqi",
														 "Asia/Kashgar",
														 "Asia/Hong_Kong",
														 "Asia/Taipei",
														 "Asia/Macau",
														 "Asia/Nicosia",
														 "Asia/Tbilisi",
														 "Asia/Dili",
														 "Asia/Calcutta",
														 "Asia/Jakarta",
														 "Asia/Pontianak",
														 "Asia/Makassar",
														 "Asia/Jayapura",
														 "Asia/Tehran",
														 "Asia/Baghdad",
														 "Asia/Jerusalem",
														 "Asia/Tokyo",
														 "Asia/Amman",
														 "Asia/Almaty",
														 "Asia/Qyzylorda",
														 "Asia/Aqtobe",
														 "Asia/Aqtau",
														 "Asia/Oral",
														 "Asia/Bishkek",
														 "Asia/Seoul",
														 "Asia/Pyongyang",
														 "Asia/Kuwait",
														 "Asia/Vientiane",
														 "Asia/Beirut",
														 "Asia/Kuala_Lumpur",
														 "Asia/Kuching",
														 "Indian/Maldives",
														 "Asia/Hovd",
														 "Asia/Ulaanbaatar",
														 "Asia/Choibalsan",
														 "Asia/Katmandu",
														 "Asia/Muscat",
														 "Asia/Karachi",
														 "Asia/Gaza",
														 "Asia/Manila",
														 "Asia/Qatar",
														 "Asia/Riyadh",
														 "Asia/Singapore",
														 "Asia/Colombo",
														 "Asia/Damascus",
														 "Asia/Dushanbe",
														 "Asia/Bangkok",
														 "Asia/Ashgabat",
														 "Asia/Dubai",
														 "Asia/Samarkand",
														 "Asia/Tashkent",
														 "Asia/Saigon",
														 "Asia/Aden",
														 "Australia/Darwin",
														 "Australia/Perth",
														 "Australia/Brisbane",
														 "Australia/Lindeman",
														 "Australia/Adelaide",
														 "Australia/Hobart",
														 "Australia/Melbourne",
														 "Australia/Sydney",
														 "Australia/Broken_Hill",
														 "Australia/Lord_Howe",
														 "Indian/Christmas",
														 "Pacific/Rarotonga",
														 "Indian/Cocos",
														 "Pacific/Fiji",
														 "Pacific/Gambier",
														 "Pacific/Marquesas",
														 "Pacific/Tahiti",
														 "Pacific/Guam",
														 "Pacific/Tarawa",
														 "Pacific/Enderbury",
														 "Pacific/Kiritimati",
														 "Pacific/Saipan",
														 "Pacific/Majuro",
														 "Pacific/Kwajalein",
														 "Pacific/Yap",
														 "Pacific/Truk",
														 "Pacific/Ponape",
														 "Pacific/Kosrae",
														 "Pacific/Nauru",
														 "Pacific/Noumea",
														 "Pacific/Auckland",
														 "Pacific/Chatham",
														 "Pacific/Niue",
														 "Pacific/Norfolk",
														 "Pacific/Palau",
														 "Pacific/Port_Moresby",
														 "Pacific/Pitcairn",
														 "Pacific/Pago_Pago",
														 "Pacific/Apia",
														 "Pacific/Guadalcanal",
														 "Pacific/Fakaofo",
														 "Pacific/Tongatapu",
														 "Pacific/Funafuti",
														 "Pacific/Johnston",
														 "Pacific/Midway",
														 "Pacific/Wake",
														 "Pacific/Efate",
														 "Pacific/Wallis",
														 "Europe/London",
														 "Europe/Belfast",
														 "Europe/Dublin",
														 "WET",
														 "CET",
														 "MET",
														 "EET",
														 "Europe/Tirane",
														 "Europe/Andorra",
														 "Europe/Vienna",
														 "Europe/Minsk",
														 "Europe/Brussels",
														 "Europe/Sofia",
														 "Europe/Prague",
														 "Europe/Copenhagen",
														 "Atlantic/Faeroe",
														 "America/Danmarkshavn",
														 "America/Scoresbysund",
														 "America/Godthab",
														 "America/Thule",
														 "Europe/Tallinn",
														 "Europe/Helsinki",
														 "Europe/Paris",
														 "Europe/Berlin",
														 "Europe/Gibraltar",
														 "Europe/Athens",
														 "Europe/Budapest",
														 "Atlantic/Reykjavik",
														 "Europe/Rome",
														 "Europe/Riga",
														 "Europe/Vaduz",
														 "Europe/Vilnius",
														 "Europe/Luxembourg",
														 "Europe/Malta",
														 "Europe/Chisinau",
														 "Europe/Monaco",
														 "Europe/Amsterdam",
														 "Europe/Oslo",
														 "Europe/Warsaw",
														 "Europe/Lisbon",
														 "Atlantic/Azores",
														 "Atlantic/Madeira",
														 "Europe/Bucharest",
														 "Europe/Kaliningrad",
														 "Europe/Moscow",
														 "Europe/Samara",
														 "Asia/Yekaterinburg",
														 "Asia/Omsk",
														 "Asia/Novosibirsk",
														 "Asia/Krasnoyarsk",
														 "Asia/Irkutsk",
														 "Asia/Yakutsk",
														 "Asia/Vladivostok",
														 "Asia/Sakhalin",
														 "Asia/Magadan",
														 "Asia/Kamchatka",
														 "Asia/Anadyr",
														 "Europe/Madrid",
														 "Africa/Ceuta",
														 "Atlantic/Canary",
														 "Europe/Stockholm",
														 "Europe/Zurich",
														 "Europe/Istanbul",
														 "Europe/Kiev",
														 "Europe/Uzhgorod",
														 "Europe/Zaporozhye",
														 "Europe/Simferopol",
														 "Europe/Belgrade",
														 "America/New_York",
														 "America/Chicago",
														 "America/North_Dakota/Center",
														 "America/Denver",
														 "America/Los_Angeles",
														 "America/Juneau",
														 "America/Yakutat",
														 "America/Anchorage",
														 "America/Nome",
														 "America/Adak",
														 "Pacific/Honolulu",
														 "America/Phoenix",
														 "America/Boise",
														 "America/Indianapolis",
														 "America/Indiana/Marengo",
														 "America/Indiana/Knox",
														 "America/Indiana/Vevay",
														 "America/Louisville",
														 "America/Kentucky/Monticello",
														 "America/Detroit",
														 "America/Menominee",
														 "America/St_Johns",
														 "America/Goose_Bay",
														 "America/Halifax",
														 "America/Glace_Bay",
														 "America/Montreal",
														 "America/Thunder_Bay",
														 "America/Nipigon",
														 "America/Rainy_River",
														 "America/Winnipeg",
														 "America/Regina",
														 "America/Swift_Current",
														 "America/Edmonton",
														 "America/Vancouver",
														 "America/Dawson_Creek",
														 "America/Pangnirtung",
														 "America/Iqaluit",
														 "America/Rankin_Inlet",
														 "America/Cambridge_Bay",
														 "America/Yellowknife",
														 "America/Inuvik",
														 "America/Whitehorse",
														 "America/Dawson",
														 "America/Cancun",
														 "America/Merida",
														 "America/Monterrey",
														 "America/Mexico_City",
														 "America/Chihuahua",
														 "America/Hermosillo",
														 "America/Mazatlan",
														 "America/Tijuana",
														 "America/Anguilla",
														 "America/Antigua",
														 "America/Nassau",
														 "America/Barbados",
														 "America/Belize",
														 "Atlantic/Bermuda",
														 "America/Cayman",
														 "America/Costa_Rica",
														 "America/Havana",
														 "America/Dominica",
														 "America/Santo_Domingo",
														 "America/El_Salvador",
														 "America/Grenada",
														 "America/Guadeloupe",
														 "America/Guatemala",
														 "America/Port-au-Prince",
														 "America/Tegucigalpa",
														 "America/Jamaica",
														 "America/Martinique",
														 "America/Montserrat",
														 "America/Managua",
														 "America/Panama",
														 "America/Puerto_Rico",
														 "America/St_Kitts",
														 "America/St_Lucia",
														 "America/Miquelon",
														 "America/St_Vincent",
														 "America/Grand_Turk",
														 "America/Tortola",
														 "America/St_Thomas",
														 "America/Buenos_Aires",
														 "America/Cordoba",
														 "America/Jujuy",
														 "America/Catamarca",
														 "America/Mendoza",
														 "America/Aruba",
														 "America/La_Paz",
														 "America/Noronha",
														 "America/Belem",
														 "America/Fortaleza",
														 "America/Recife",
														 "America/Araguaina",
														 "America/Maceio",
														 "America/Sao_Paulo",
														 "America/Cuiaba",
														 "America/Porto_Velho",
														 "America/Boa_Vista",
														 "America/Manaus",
														 "America/Eirunepe",
														 "America/Rio_Branco",
														 "America/Santiago",
														 "Pacific/Easter",
														 "America/Bogota",
														 "America/Curacao",
														 "America/Guayaquil",
														 "Pacific/Galapagos",
														 "Atlantic/Stanley",
														 "America/Cayenne",
														 "America/Guyana",
														 "America/Asuncion",
														 "America/Lima",
														 "Atlantic/South_Georgia",
														 "America/Paramaribo",
														 "America/Port_of_Spain",
														 "America/Montevideo",
														 "America/Caracas"
													 };

		// Stores the TimeZone list supported for Windows 95/98/ME operating systems
		private static string[] windowsNTTimeZones = {
														 "Pacific/Apia",
														 "Pacific/Apia",		// Samoa Standard Time
														 "Pacific/Honolulu",					// Hawaiian Standard Time
														 "America/Anchorage",					// Alaskan Standard Time
														 "America/Los_Angeles",					// Pacific Standard Time
														 "America/Denver",				// Mountain Standard Time
														 "America/Phoenix",					// US Mountain Standard Time
														 "America/Regina",		// Central Standard Time
														 "America/Chicago",					// Central Standard Time (Mexico)
														 "America/Mexico_City",							// Mexico Standard Time
														 "America/New_York",				// Eastern Standard Time
														 "America/Lima",						// SA Pacific Standard Time
														 "America/Indianapolis",				// US Eastern Standard Time
														 "America/Halifax",					// Atlantic Standard Time
														 "America/Caracas" ,						// SA Western Standard Time
														 "America/St_Johns",				// Newfoundland Standard Time
														 "America/Sao_Paulo",						// E. South America Timezone
														 "America/Buenos_Aires",		// ART (Argentina)
														 "Atlantic/South_Georgia",					// Mid-Atlantic Standard Time
														 "Atlantic/Azores",						// Azores Standard Time
														 "Europe/London",					// GMT Standard Time
														 "Europe/Casablanca",						// Greenwich Standard Time
														 "Europe/Warsaw",					// Central European Standard Time
														 "Europe/Belgrade",					// Central Europe Standard Time
														 "Europe/Paris",						// Romance Standard Time
														 "Europe/Berlin",						// W. Europe Standard Time
														 "Europe/Bucharest",						// E. Europe Standard Time
														 "Africa/Cairo",						// Egypt Standard Time
														 "Europe/Helsinki",					// FLE Standard Time
														 "Europe/Minsk",						// GTB Standard Time
														 "Asia/Jerusalem",				// Jerusalem Standard Time
														 "Africa/Harare",							// South Africa Standard Time
														 "Africa/Nairobi",				// E. Africa Standard Time
														 "Europe/Moscow",						// Russian Standard Time
														 "Asia/Kuwait",					// Arab Standard Time
														 "Asia/Tehran",						// Iran Standard Time
														 "Asia/Muscat",					// Arabian Standard Time
														 "Asia/Tbilisi",						// Caucasus Standard Time
														 "Asia/Kabul",						// Afghanistan Standard Time
														 "Asia/Yekaterinburg",					// Ekaterinburg Standard Time
														 "Asia/Karachi",					// West Asia Standard Time
														 "Asia/Calcutta",						// India Standard Time
														 "Asia/Almaty",			// Central Asia Standard Time
														 "Indian/Cocos",					// Myanmar Standard Time
														 "Asia/Bangkok",						// SE Asia Standard Time
														 "Asia/Hong_Kong",						// China Standard Time
														 "Asia/Singapore",								// Malay Peninsula Standard Time
														 "Asia/Taipei",						// Taipei Standard Time
														 "Australia/Perth",				// W. Australia Standard Time
														 "Asia/Seoul",							// Korea Standard Time
														 "Asia/Tokyo",							// Tokyo Standard Time
														 "Asia/Yakutsk",					// Yakutsk Standard Time
														 "Australia/Darwin",						// AUS Central Standard Time
														 "Australia/Adelaide",					// Cen. Australia Standard Time
														 "Australia/Brisbane",					// AUS Eastern Standard Time
														 "Australia/Sydney",					// E. Australia Standard Time
														 "Australia/Hobart",						// Tasmania Standard Time
														 "Asia/Vladivostok",					// Vladivostok Standard Time
														 "Pacific/Guam",						// West Pacific Standard Time
														 "Asia/Magadan",						// Central Pacific Standard Time
														 "Pacific/Fiji",							// Fiji Standard Time
														 "Pacific/Auckland"				// New Zealand Standard Time
													 };

		// Stores the TimeZone list supported for Windows 2K/XP operating systems
		private static string[] Windows2KTimeZones = {
														 "Pacific/Apia",
														 "Pacific/Apia",		// Samoa Standard Time
														 "Pacific/Honolulu",					// Hawaiian Standard Time
														 "America/Anchorage",					// Alaskan Standard Time
														 "America/Los_Angeles",					// Pacific Standard Time
														 "America/Denver",				// Mountain Standard Time
														 "America/Phoenix",					// US Mountain Standard Time
														 "America/Regina",		// Central Standard Time
														 "America/Guatemala",					// Central America Standard Time
														 "America/Chicago",					// Central Standard Time (Mexico)
														 "America/Mexico_City",							// Mexico Standard Time
														 "America/New_York",				// Eastern Standard Time
														 "America/Lima",						// SA Pacific Standard Time
														 "America/Indianapolis",				// US Eastern Standard Time
														 "America/Halifax",					// Atlantic Standard Time
														 "America/Santiago",						// Pacific SA Standard Time
														 "America/Caracas" ,						// SA Western Standard Time
														 "America/St_Johns",				// Newfoundland Standard Time
														 "America/Sao_Paulo",						// E. South America Timezone
														 "America/Godthab",						// Greenland Standard Time
														 "America/Buenos_Aires",		// ART (Argentina)
														 "Atlantic/South_Georgia",					// Mid-Atlantic Standard Time
														 "Atlantic/Azores",						// Azores Standard Time
														 "Atlantic/Cape_Verde",				// Cape Verde Standard Time
														 "Europe/London",					// GMT Standard Time
														 "Europe/Casablanca",						// Greenwich Standard Time
														 "Europe/Belgrade",					// Central Europe Standard Time
														 "Europe/Warsaw",					// Central European Standard Time
														 "Europe/Paris",						// Romance Standard Time
														 "Africa/Algiers",						// W. Central Africa Standard Time
														 "Europe/Berlin",						// W. Europe Standard Time
														 "Europe/Bucharest",						// E. Europe Standard Time
														 "Africa/Cairo",						// Egypt Standard Time
														 "Europe/Helsinki",					// FLE Standard Time
														 "Europe/Minsk",						// GTB Standard Time
														 "Asia/Jerusalem",				// Jerusalem Standard Time
														 "Africa/Harare",							// South Africa Standard Time
														 "Asia/Kuwait",					// Arab Standard Time
														 "Asia/Baghdad",						// Arabic Standard Time
														 "Africa/Nairobi",				// E. Africa Standard Time
														 "Europe/Moscow",						// Russian Standard Time
														 "Asia/Tehran",						// Iran Standard Time
														 "Asia/Muscat",					// Arabian Standard Time
														 "Asia/Tbilisi",						// Caucasus Standard Time
														 "Asia/Kabul",						// Afghanistan Standard Time
														 "Asia/Yekaterinburg",					// Ekaterinburg Standard Time
														 "Asia/Karachi",					// West Asia Standard Time
														 "Asia/Calcutta",						// India Standard Time
														 "Asia/Katmandu",				// Nepal Standard Time
														 "Asia/Dhaka",						// Central Asia Standard Time
														 "Asia/Almaty",			// N. Central Asia Standard Time
														 "Indian/Cocos",					// Myanmar Standard Time
														 "Asia/Rangoon",						// SE Asia Standard Time
														 "Asia/Krasnoyarsk",						// North Asia Standard Time
														 "Asia/Bangkok",						// SE Asia Standard Time
														 "Asia/Hong_Kong",						// China Standard Time
														 "Asia/Irkutsk",						// North Asia East Standard Time
														 "Asia/Singapore",								// Malay Peninsula Standard Time
														 "Asia/Taipei",						// Taipei Standard Time
														 "Australia/Perth",				// W. Australia Standard Time
														 "Asia/Seoul",							// Korea Standard Time
														 "Asia/Tokyo",							// Tokyo Standard Time
														 "Asia/Yakutsk",					// Yakutsk Standard Time
														 "Australia/Darwin",						// AUS Central Standard Time
														 "Australia/Adelaide",					// Cen. Australia Standard Time
														 "Australia/Sydney",					// E. Australia Standard Time
														 "Australia/Brisbane",					// AUS Eastern Standard Time
														 "Australia/Hobart",						// Tasmania Standard Time
														 "Asia/Vladivostok",					// Vladivostok Standard Time
														 "Pacific/Guam",						// West Pacific Standard Time
														 "Asia/Magadan",						// Central Pacific Standard Time
														 "Pacific/Fiji",							// Fiji Standard Time
														 "Pacific/Auckland",				// New Zealand Standard Time
                                                         "Pacific/Tongatapu"       // Tonga Standard Time
													 };

		/// <summary>
		/// Windows zone names paired with tz names, 75 entries in all. These include "Mexico
		/// Standard Time 2", which has no counterpart among the index constants and so appears only
		/// in the name-keyed dictionary. Names must stay unique ignoring case, because
		/// StringDictionary.Add in the static constructor throws on a repeat.
		/// </summary>
		private static winXPTimeZoneToTZTimeZoneMap[] winXPTimeZoneToTZTimeZone = 
		{
			new winXPTimeZoneToTZTimeZoneMap("Afghanistan Standard Time","Asia/Kabul"),
			new winXPTimeZoneToTZTimeZoneMap("Alaskan Standard Time","America/Anchorage"),
			new winXPTimeZoneToTZTimeZoneMap("Arab Standard Time","Asia/Kuwait"),
			new winXPTimeZoneToTZTimeZoneMap("Arabian Standard Time","Asia/Dubai"),
			new winXPTimeZoneToTZTimeZoneMap("Arabic Standard Time","Asia/Baghdad"),
			new winXPTimeZoneToTZTimeZoneMap("Atlantic Standard Time","America/Halifax"),
			new winXPTimeZoneToTZTimeZoneMap("AUS Central Standard Time","Australia/Darwin"),
			new winXPTimeZoneToTZTimeZoneMap("AUS Eastern Standard Time","Australia/Melbourne"),
			new winXPTimeZoneToTZTimeZoneMap("Azores Standard Time","Atlantic/Azores"),
			new winXPTimeZoneToTZTimeZoneMap("Canada Central Standard Time","America/Winnipeg"),
			new winXPTimeZoneToTZTimeZoneMap("Cape Verde Standard Time","Atlantic/Cape_Verde"),
			new winXPTimeZoneToTZTimeZoneMap("Caucasus Standard Time","Asia/Baku"),
			new winXPTimeZoneToTZTimeZoneMap("Cen. Australia Standard Time","Australia/Adelaide"),
			new winXPTimeZoneToTZTimeZoneMap("Central America Standard Time","America/Guatemala"),
			new winXPTimeZoneToTZTimeZoneMap("Central Asia Standard Time","Asia/Dhaka"),
			new winXPTimeZoneToTZTimeZoneMap("Central Europe Standard Time","Europe/Belgrade"),
			new winXPTimeZoneToTZTimeZoneMap("Central European Standard Time","Europe/Warsaw"),
			new winXPTimeZoneToTZTimeZoneMap("Central Pacific Standard Time","Asia/Magadan"),
			new winXPTimeZoneToTZTimeZoneMap("Central Standard Time","America/North_Dakota/Center"),
			new winXPTimeZoneToTZTimeZoneMap("China Standard Time","Asia/Chongqing"),
			new winXPTimeZoneToTZTimeZoneMap("Dateline Standard Time","Pacific/Kwajalein"),
			new winXPTimeZoneToTZTimeZoneMap("E. Africa Standard Time","Africa/Nairobi"),
			new winXPTimeZoneToTZTimeZoneMap("E. Australia Standard Time","Australia/Brisbane"),
			new winXPTimeZoneToTZTimeZoneMap("E. Europe Standard Time","Europe/Bucharest"),
			new winXPTimeZoneToTZTimeZoneMap("E. South America Standard Time","America/Sao_Paulo"),
			new winXPTimeZoneToTZTimeZoneMap("Eastern Standard Time","America/New_York"),
			new winXPTimeZoneToTZTimeZoneMap("Egypt Standard Time","Africa/Cairo"),
			new winXPTimeZoneToTZTimeZoneMap("Ekaterinburg Standard Time","Asia/Yekaterinburg"),
			new winXPTimeZoneToTZTimeZoneMap("Fiji Standard Time","Pacific/Fiji"),
			new winXPTimeZoneToTZTimeZoneMap("FLE Standard Time","Europe/Helsinki"),
			new winXPTimeZoneToTZTimeZoneMap("GMT Standard Time","Europe/London"),
			new winXPTimeZoneToTZTimeZoneMap("Greenland Standard Time","America/Godthab"),
			new winXPTimeZoneToTZTimeZoneMap("Greenwich Standard Time","Europe/Casablanca"),
			new winXPTimeZoneToTZTimeZoneMap("GTB Standard Time","Europe/Minsk"),
			new winXPTimeZoneToTZTimeZoneMap("Hawaiian Standard Time","Pacific/Honolulu"),
			new winXPTimeZoneToTZTimeZoneMap("India Standard Time","Asia/Calcutta"),
			new winXPTimeZoneToTZTimeZoneMap("Iran Standard Time","Asia/Tehran"),
			new winXPTimeZoneToTZTimeZoneMap("Jerusalem Standard Time","Asia/Jerusalem"),
			new winXPTimeZoneToTZTimeZoneMap("Korea Standard Time","Asia/Seoul"),
			new winXPTimeZoneToTZTimeZoneMap("Mexico Standard Time","America/Mexico_City"),
			new winXPTimeZoneToTZTimeZoneMap("Mexico Standard Time 2","America/Chihuahua"),
			new winXPTimeZoneToTZTimeZoneMap("Mid-Atlantic Standard Time","Atlantic/South_Georgia"),
			new winXPTimeZoneToTZTimeZoneMap("Mountain Standard Time","America/Denver"),
			new winXPTimeZoneToTZTimeZoneMap("Myanmar Standard Time","Asia/Rangoon"),
			new winXPTimeZoneToTZTimeZoneMap("N. Central Asia Standard Time","Asia/Almaty"),
			new winXPTimeZoneToTZTimeZoneMap("Nepal Standard Time","Asia/Katmandu"),
			new winXPTimeZoneToTZTimeZoneMap("New Zealand Standard Time","Pacific/Auckland"),
			new winXPTimeZoneToTZTimeZoneMap("Newfoundland Standard Time","America/St_Johns"),
			new winXPTimeZoneToTZTimeZoneMap("North Asia East Standard Time","Asia/Irkutsk"),
			new winXPTimeZoneToTZTimeZoneMap("North Asia Standard Time","Asia/Krasnoyarsk"),
			new winXPTimeZoneToTZTimeZoneMap("Pacific SA Standard Time","America/Santiago"),
			new winXPTimeZoneToTZTimeZoneMap("Pacific Standard Time","America/Los_Angeles"),
			new winXPTimeZoneToTZTimeZoneMap("Romance Standard Time","Europe/Paris"),
			new winXPTimeZoneToTZTimeZoneMap("Russian Standard Time","Europe/Moscow"),
			new winXPTimeZoneToTZTimeZoneMap("SA Eastern Standard Time","America/Cordoba"),
			new winXPTimeZoneToTZTimeZoneMap("SA Pacific Standard Time","America/Lima"),
			new winXPTimeZoneToTZTimeZoneMap("SA Western Standard Time","America/Caracas"),
			new winXPTimeZoneToTZTimeZoneMap("Samoa Standard Time","Pacific/Midway"),
			new winXPTimeZoneToTZTimeZoneMap("SE Asia Standard Time","Asia/Bangkok"),
			new winXPTimeZoneToTZTimeZoneMap("Malay Peninsula Standard Time","Asia/Singapore"),
			new winXPTimeZoneToTZTimeZoneMap("South Africa Standard Time","Africa/Harare"),
			new winXPTimeZoneToTZTimeZoneMap("Sri Lanka Standard Time","Asia/Colombo"),
			new winXPTimeZoneToTZTimeZoneMap("Taipei Standard Time","Asia/Taipei"),
			new winXPTimeZoneToTZTimeZoneMap("Tasmania Standard Time","Australia/Hobart"),
			new winXPTimeZoneToTZTimeZoneMap("Tokyo Standard Time","Asia/Tokyo"),
			new winXPTimeZoneToTZTimeZoneMap("Tonga Standard Time","Pacific/Tongatapu"),
			new winXPTimeZoneToTZTimeZoneMap("US Eastern Standard Time","America/Indianapolis"),
			new winXPTimeZoneToTZTimeZoneMap("US Mountain Standard Time","America/Phoenix"),
			new winXPTimeZoneToTZTimeZoneMap("Vladivostok Standard Time","Asia/Vladivostok"),
			new winXPTimeZoneToTZTimeZoneMap("W. Australia Standard Time","Australia/Perth"),
			new winXPTimeZoneToTZTimeZoneMap("W. Central Africa Standard Time","Africa/Algiers"),
			new winXPTimeZoneToTZTimeZoneMap("W. Europe Standard Time","Europe/Berlin"),
			new winXPTimeZoneToTZTimeZoneMap("West Asia Standard Time","Asia/Karachi"),
			new winXPTimeZoneToTZTimeZoneMap("West Pacific Standard Time","Pacific/Guam"),
			new winXPTimeZoneToTZTimeZoneMap("Yakutsk Standard Time","Asia/Yakutsk")};

		/// <summary>
		/// Same tz targets as the name table, but keyed by the index constants above, giving 74
		/// entries with no Mexico Standard Time 2. Keys must stay unique across entries, because
		/// the static constructor adds them with Hashtable.Add, and a repeat would fail type
		/// initialization.
		/// </summary>
		private static winXPTimeZoneIndexToTZTimeZoneMap[] winXPTimeZoneIndexToTZTimeZone = 
		{
			new winXPTimeZoneIndexToTZTimeZoneMap(AfghanistanStandardTime,"Asia/Kabul"),
			new winXPTimeZoneIndexToTZTimeZoneMap(AlaskanStandardTime,"America/Anchorage"),
			new winXPTimeZoneIndexToTZTimeZoneMap(ArabStandardTime,"Asia/Kuwait"),
			new winXPTimeZoneIndexToTZTimeZoneMap(ArabianStandardTime,"Asia/Dubai"),
			new winXPTimeZoneIndexToTZTimeZoneMap(ArabicStandardTime,"Asia/Baghdad"),
			new winXPTimeZoneIndexToTZTimeZoneMap(AtlanticStandardTime,"America/Halifax"),
			new winXPTimeZoneIndexToTZTimeZoneMap(AUSCentralStandardTime,"Australia/Darwin"),
			new winXPTimeZoneIndexToTZTimeZoneMap(AUSEasternStandardTime,"Australia/Melbourne"),
			new winXPTimeZoneIndexToTZTimeZoneMap(AzoresStandardTime,"Atlantic/Azores"),
			new winXPTimeZoneIndexToTZTimeZoneMap(CanadaCentralStandardTime,"America/Winnipeg"),
			new winXPTimeZoneIndexToTZTimeZoneMap(CapeVerdeStandardTime,"Atlantic/Cape_Verde"),
			new winXPTimeZoneIndexToTZTimeZoneMap(CaucasusStandardTime,"Asia/Baku"),
			new winXPTimeZoneIndexToTZTimeZoneMap(CenAustraliaStandardTime,"Australia/Adelaide"),
			new winXPTimeZoneIndexToTZTimeZoneMap(CentralAmericaStandardTime,"America/Guatemala"),
			new winXPTimeZoneIndexToTZTimeZoneMap(CentralAsiaStandardTime,"Asia/Dhaka"),
			new winXPTimeZoneIndexToTZTimeZoneMap(CentralEuropeStandardTime,"Europe/Belgrade"),
			new winXPTimeZoneIndexToTZTimeZoneMap(CentralEuropeanStandardTime,"Europe/Warsaw"),
			new winXPTimeZoneIndexToTZTimeZoneMap(CentralPacificStandardTime,"Asia/Magadan"),
			new winXPTimeZoneIndexToTZTimeZoneMap(CentralStandardTime,"America/North_Dakota/Center"),
			new winXPTimeZoneIndexToTZTimeZoneMap(ChinaStandardTime,"Asia/Chongqing"),
			new winXPTimeZoneIndexToTZTimeZoneMap(DatelineStandardTime,"Pacific/Kwajalein"),
			new winXPTimeZoneIndexToTZTimeZoneMap(EAfricaStandardTime,"Africa/Nairobi"),
			new winXPTimeZoneIndexToTZTimeZoneMap(EAustraliaStandardTime,"Australia/Brisbane"),
			new winXPTimeZoneIndexToTZTimeZoneMap(EEuropeStandardTime,"Europe/Bucharest"),
			new winXPTimeZoneIndexToTZTimeZoneMap(ESouthAmericaStandardTime,"America/Sao_Paulo"),
			new winXPTimeZoneIndexToTZTimeZoneMap(EasternStandardTime,"America/New_York"),
			new winXPTimeZoneIndexToTZTimeZoneMap(EgyptStandardTime,"Africa/Cairo"),
			new winXPTimeZoneIndexToTZTimeZoneMap(EkaterinburgStandardTime,"Asia/Yekaterinburg"),
			new winXPTimeZoneIndexToTZTimeZoneMap(FijiStandardTime,"Pacific/Fiji"),
			new winXPTimeZoneIndexToTZTimeZoneMap(FLEStandardTime,"Europe/Helsinki"),
			new winXPTimeZoneIndexToTZTimeZoneMap(GMTStandardTime,"Europe/London"),
			new winXPTimeZoneIndexToTZTimeZoneMap(GreenlandStandardTime,"America/Godthab"),
			new winXPTimeZoneIndexToTZTimeZoneMap(GreenwichStandardTime,"Europe/Casablanca"),
			new winXPTimeZoneIndexToTZTimeZoneMap(GTBStandardTime,"Europe/Minsk"),
			new winXPTimeZoneIndexToTZTimeZoneMap(HawaiianStandardTime,"Pacific/Honolulu"),
			new winXPTimeZoneIndexToTZTimeZoneMap(IndiaStandardTime,"Asia/Calcutta"),
			new winXPTimeZoneIndexToTZTimeZoneMap(IranStandardTime,"Asia/Tehran"),
			new winXPTimeZoneIndexToTZTimeZoneMap(JerusalemStandardTime,"Asia/Jerusalem"),
			new winXPTimeZoneIndexToTZTimeZoneMap(KoreaStandardTime,"Asia/Seoul"),
			new winXPTimeZoneIndexToTZTimeZoneMap(MexicoStandardTime,"America/Mexico_City"),
			new winXPTimeZoneIndexToTZTimeZoneMap(MidAtlanticStandardTime,"Atlantic/South_Georgia"),
			new winXPTimeZoneIndexToTZTimeZoneMap(MountainStandardTime,"America/Denver"),
			new winXPTimeZoneIndexToTZTimeZoneMap(MyanmarStandardTime,"Asia/Rangoon"),
			new winXPTimeZoneIndexToTZTimeZoneMap(NCentralAsiaStandardTime,"Asia/Almaty"),
			new winXPTimeZoneIndexToTZTimeZoneMap(NepalStandardTime,"Asia/Katmandu"),
			new winXPTimeZoneIndexToTZTimeZoneMap(NewZealandStandardTime,"Pacific/Auckland"),
			new winXPTimeZoneIndexToTZTimeZoneMap(NewfoundlandStandardTime,"America/St_Johns"),
			new winXPTimeZoneIndexToTZTimeZoneMap(NorthAsiaEastStandardTime,"Asia/Irkutsk"),
			new winXPTimeZoneIndexToTZTimeZoneMap(NorthAsiaStandardTime,"Asia/Krasnoyarsk"),
			new winXPTimeZoneIndexToTZTimeZoneMap(PacificSAStandardTime,"America/Santiago"),
			new winXPTimeZoneIndexToTZTimeZoneMap(PacificStandardTime,"America/Los_Angeles"),
			new winXPTimeZoneIndexToTZTimeZoneMap(RomanceStandardTime,"Europe/Paris"),
			new winXPTimeZoneIndexToTZTimeZoneMap(RussianStandardTime,"Europe/Moscow"),
			new winXPTimeZoneIndexToTZTimeZoneMap(SAEasternStandardTime,"America/Cordoba"),
			new winXPTimeZoneIndexToTZTimeZoneMap(SAPacificStandardTime,"America/Lima"),
			new winXPTimeZoneIndexToTZTimeZoneMap(SAWesternStandardTime,"America/Caracas"),
			new winXPTimeZoneIndexToTZTimeZoneMap(SamoaStandardTime,"Pacific/Midway"),
			new winXPTimeZoneIndexToTZTimeZoneMap(SEAsiaStandardTime,"Asia/Bangkok"),
			new winXPTimeZoneIndexToTZTimeZoneMap(MalayPeninsulaStandardTime,"Asia/Singapore"),
			new winXPTimeZoneIndexToTZTimeZoneMap(SouthAfricaStandardTime,"Africa/Harare"),
			new winXPTimeZoneIndexToTZTimeZoneMap(SriLankaStandardTime,"Asia/Colombo"),
			new winXPTimeZoneIndexToTZTimeZoneMap(TaipeiStandardTime,"Asia/Taipei"),
			new winXPTimeZoneIndexToTZTimeZoneMap(TasmaniaStandardTime,"Australia/Hobart"),
			new winXPTimeZoneIndexToTZTimeZoneMap(TokyoStandardTime,"Asia/Tokyo"),
			new winXPTimeZoneIndexToTZTimeZoneMap(TongaStandardTime,"Pacific/Tongatapu"),
			new winXPTimeZoneIndexToTZTimeZoneMap(USEasternStandardTime,"America/Indianapolis"),
			new winXPTimeZoneIndexToTZTimeZoneMap(USMountainStandardTime,"America/Phoenix"),
			new winXPTimeZoneIndexToTZTimeZoneMap(VladivostokStandardTime,"Asia/Vladivostok"),
			new winXPTimeZoneIndexToTZTimeZoneMap(WAustraliaStandardTime,"Australia/Perth"),
			new winXPTimeZoneIndexToTZTimeZoneMap(WCentralAfricaStandardTime,"Africa/Algiers"),
			new winXPTimeZoneIndexToTZTimeZoneMap(WEuropeStandardTime,"Europe/Berlin"),
			new winXPTimeZoneIndexToTZTimeZoneMap(WestAsiaStandardTime,"Asia/Karachi"),
			new winXPTimeZoneIndexToTZTimeZoneMap(WestPacificStandardTime,"Pacific/Guam"),
			new winXPTimeZoneIndexToTZTimeZoneMap(YakutskStandardTime,"Asia/Yakutsk")};

		/// <summary>
		/// Filled from the registry by the static constructor. Each key is the object returned for
		/// a subkey's "Std" value and each value is the object returned for its "Index" value. It
		/// stays empty, not null, when the Time Zones key is absent. Keys compare with the default
		/// case-sensitive Equals, unlike the StringDictionary below.
		/// </summary>
		internal static Hashtable winTimeZoneNameToTimeZoneIndexTable;
		/// <summary>
		/// Built from winXPTimeZoneToTZTimeZone. StringDictionary lowercases its keys, so lookups
		/// by Windows zone name ignore case, and its indexer returns null for a name it does not
		/// hold instead of throwing.
		/// </summary>
		internal static StringDictionary winXPTimeZoneToTZTimeZoneDictionary;
		/// <summary>
		/// Built from winXPTimeZoneIndexToTZTimeZone with boxed int keys and tz-name string values.
		/// Indexing it with a key it does not hold returns null rather than throwing, so callers
		/// must test the result.
		/// </summary>
		internal static Hashtable winXPTimeZoneIndexToTZTimeZoneTable;

		/// <summary>
		/// <p>Builds the lookup tables: Windows standard time zone names to their registry index,
		/// Windows time zone names to TZ names and Windows time zone indexes to TZ names.</p>
		/// </summary>
		static TimeZoneUtility()
		{
			// Field initializers above run before this body, so the pair arrays already exist when
			// the loops read them. Any exception in here leaves through the rethrow below. The
			// runtime then reports a TypeInitializationException on that use and on every later
			// use of the type in the same application domain.
			try
			{
				// Created before the registry is touched, so the table is non-null even when the
				// key is missing or has no subkeys.
				winTimeZoneNameToTimeZoneIndexTable = new Hashtable();
				// OpenSubKey called with only a name opens the key read-only and returns null when
				// the key does not exist. That null is handled on the next line.
				RegistryKey timeZonesKey = Registry.LocalMachine.OpenSubKey(REGISTRY_TIMEZONES_KEY);
				// no such key where there is no Windows registry (Mono on Linux): the tables below still serve
				string[] subKeyNames = timeZonesKey == null ? new string[0] : timeZonesKey.GetSubKeyNames();
				// Walks the subkey names in the order the registry returns them. That order
				// decides which subkey wins when two share a Std name, as the check below shows.
				foreach (string subKeyName in subKeyNames)
				{
					// timeZonesKey cannot be null here: when it is null, the name list is empty
					// and this body never runs.
					RegistryKey timeZoneKey = timeZonesKey.OpenSubKey(subKeyName);
					// GetValue returns null when the subkey has no "Std" value. A null key makes
					// the Hashtable indexer below throw ArgumentNullException, which the catch
					// turns into a failed type initialization.
					object standardName = timeZoneKey.GetValue("Std");
					// Keeps the first Index seen for a given Std name. A later subkey with the
					// same name is skipped, which avoids the duplicate-key exception that
					// Hashtable.Add would raise.
					if (winTimeZoneNameToTimeZoneIndexTable[standardName] == null)
					{
						// The Index value is stored as whatever object the registry returns, so a
						// reader must cast it. A subkey without "Index" stores null. Because the
						// check above tests the stored value for null, a later subkey with that
						// same Std name would then reach Add and throw.
						winTimeZoneNameToTimeZoneIndexTable.Add(standardName, timeZoneKey.GetValue("Index"));
					}
				}

				// count is reused for both loops, and each loop sets it from its own array just
				// before running.
				int count = winXPTimeZoneToTZTimeZone.Length;
				// A fresh dictionary is built each time the static constructor runs, which is once
				// per application domain.
				winXPTimeZoneToTZTimeZoneDictionary = new StringDictionary();
				for (int i = 0; i < count; i++)
				{
					// StringDictionary.Add throws ArgumentException when the key already exists,
					// ignoring case. Two entries whose Windows names differ only in letter case
					// would therefore stop type initialization.
					winXPTimeZoneToTZTimeZoneDictionary.Add(winXPTimeZoneToTZTimeZone[i].winXPTimeZone, winXPTimeZoneToTZTimeZone[i].tzTimeZone);
				}

				count = winXPTimeZoneIndexToTZTimeZone.Length;
				// The Hashtable gets object keys, so each int index is boxed on the way in.
				winXPTimeZoneIndexToTZTimeZoneTable = new Hashtable();
				for (int j = 0; j < count; j++)
				{
					// Hashtable.Add throws on a repeated index. With the distinct constants
					// declared above, all 74 entries go in; two equal constants in the pair array
					// would fail type initialization.
					winXPTimeZoneIndexToTZTimeZoneTable.Add(winXPTimeZoneIndexToTZTimeZone[j].winXPTimeZoneIndex, winXPTimeZoneIndexToTZTimeZone[j].tzTimeZone);
				}
			}
			catch(Exception xpe)
			{
				// Rethrows what XPException.GetInstance returns for the caught exception. Because
				// this is a static constructor, callers receive it wrapped in
				// TypeInitializationException.
				throw XPException.GetInstance(xpe);
			}
		}

		/// <summary>
		/// <p>Gets an array of time zones supported by the Document Service. The array contains a list
		/// of time zone names (as in the tz database) as strings.</p>
		/// </summary>
		public static string[] AvailableTimeZones
		{
			get
			{
				// Returns the static array itself, not a copy, so a caller that writes into an
				// element changes the list every later caller receives. Names from it resolve
				// through GetTimeZoneByTZName. One with no arm there, such as "MET", yields the
				// GMT default.
				return availableTimeZones;
			}
		}

		/// <summary>
		/// <p>Gets Time Zone Name for the given Time Zone code (valid only for Windows operating systems).</p>
		/// <p>Used to get TZ details (offset details with DST information) when the client
		///	library is designed to give data against Time Zone Code</p>
		/// </summary>		
		private static string GetTZNameFromTimeZoneCode(int timeZoneCode)
		{
			// Picks the array by the running OS's major version and then indexes it by position.
			// For example, code 9 gives "America/Mexico_City" from windowsNTTimeZones when the
			// major version is below 5. Otherwise it gives "America/Chicago" from
			// Windows2KTimeZones, because the longer array has an extra entry at position 8. The
			// code is never checked against the index constants or
			// winXPTimeZoneIndexToTZTimeZoneTable.
			try
			{
				// get the Operating System  from System.Environment object
				int osVersion = Environment.OSVersion.Version.Major;
				// Both branches overwrite this value. An empty result therefore comes only from a
				// helper returning "" for a code at or past its array's end.
				string timeZone = "";
				// if the OS version is lower than 5 (major version) it means its Windows NT or lower OS
				if(osVersion < 5)
				{
					// Positions 0 to 61 are valid in this array; 62 and above give an empty name.
					timeZone = GetTZNameFromTimeZoneCodeForWindowsNT(timeZoneCode);
				}
				// else it is Windows 2000 or higher version
				else
				{
					// Positions 0 to 73 are valid in this array; 74 and above give an empty name.
					timeZone = GetTZNameFromTimeZoneCodeForWindows2K(timeZoneCode);
				}
				// An empty result is passed on unchanged. GetTimeZoneByNameOrCode then hands "" to
				// GetTimeZoneByTZName, which has no arm for it and returns the GMT default.
				return timeZone;
			}
			catch(Exception xpe)
			{
				// Exceptions from the helpers arrive here already converted by
				// XPException.GetInstance and are handed to it once more.
				throw XPException.GetInstance(xpe);
			}
		}

		/// <summary>
		/// <p>Gets Time Zone Name for the given Time Zone code (valid only for Windows NT/95/98/ME ).</p> 
		/// </summary>
		private static string GetTZNameFromTimeZoneCodeForWindowsNT(int timeZoneCode)
		{
			// Only the upper bound is tested. A negative code indexes the array, throws
			// IndexOutOfRangeException, and the catch converts it. Through GetTimeZoneByNameOrCode
			// a negative code cannot arrive, because IsNumeric rejects the minus sign.
			try
			{
				string timeZone = "";
				// return an empty name if the given timeZoneCode is beyond the array size
				if(timeZoneCode < windowsNTTimeZones.Length)
				{
					// Positions 0 and 1 both hold "Pacific/Apia", so codes 0 and 1 give the same
					// zone. As a further example, code 20 gives "Europe/London".
					timeZone = windowsNTTimeZones[timeZoneCode];
				}
				return timeZone;
			}
			catch(Exception xe)
			{
				// Converts the IndexOutOfRangeException raised for a negative code.
				throw XPException.GetInstance(xe);
			}
		}

		/// <summary>
		/// <P>Gets Time Zone Name for the given Time Zone code (valid only for Windows 2K/XP ).</P>
		/// </summary>
		private static string GetTZNameFromTimeZoneCodeForWindows2K(int timeZoneCode)
		{
			// Applies the same bounds rule as the NT variant, against 74 entries. Code 73 gives
			// "Pacific/Tongatapu", code 74 gives "", and a negative code throws and is converted
			// by the catch.
			try
			{
				string timeZone = "";
				// return an empty name if the given timeZoneCode is beyond the array size
				if(timeZoneCode < Windows2KTimeZones.Length)
				{
					// As in the NT array, positions 0 and 1 both give "Pacific/Apia"; position 4
					// gives "America/Los_Angeles".
					timeZone = Windows2KTimeZones[timeZoneCode];
				}
				return timeZone;
			}
			catch(Exception xe)
			{
				// Converts the IndexOutOfRangeException raised for a negative code.
				throw XPException.GetInstance(xe);
			}
		}

		/// <summary>
		/// <P>Gets the Time Zone object based on the given standard Time Zone name (eg America/Chicago)
		/// Returns TimeZone object completely initalized with available time zone details;
		///	unknown names give GMT and "-1" gives null</P>
		/// </summary>
		private static XPTimeZone GetTimeZoneByTZName(string tzName)
		{
			// Every switch arm assigns this and the catch always throws, so it is definitely
			// assigned at the return after the try.
			XPTimeZone xpTimeZone;
			try
			{
				// A C# string switch compares ordinally and case-sensitively, so "america/chicago"
				// matches nothing and gets the GMT default; a null name matches no arm and also
				// reaches the default. Each arm builds a new XPTimeZone from a fixed offset in
				// ticks (36000000000 per hour), a label, a name string and the tz ID. The name
				// string is either empty or one of the labels GetDaylightRule switches on.
				switch (tzName) 
				{     
					// This is the only arm that yields null, so callers must treat a null zone as
					// "none".
					case "-1": xpTimeZone = null; break;
					// 36000000000 ticks is one hour (10,000,000 ticks per second times 3,600), so
					// this zone is UTC+1. GetAvailableTimeZones lists Africa/Algiers under the
					// same value.
					case "Africa/Algiers": xpTimeZone = new XPTimeZone(36000000000L, "CET", "", "Africa/Algiers"); break;
					case "Africa/Luanda": xpTimeZone = new XPTimeZone(36000000000L, "WAT", "", "Africa/Luanda"); break;
					case "Africa/Porto-Novo": xpTimeZone = new XPTimeZone(36000000000L, "WAT", "", "Africa/Porto-Novo"); break;
					case "Africa/Gaborone": xpTimeZone = new XPTimeZone(72000000000L, "CAT", "", "Africa/Gaborone"); break;
					// A zero offset with an empty name string. GetAvailableTimeZones lists this
					// zone under 0L.
					case "Africa/Ouagadougou": xpTimeZone = new XPTimeZone(0L, "GMT", "", "Africa/Ouagadougou"); break;
					case "Africa/Bujumbura": xpTimeZone = new XPTimeZone(72000000000L, "CAT", "", "Africa/Bujumbura"); break;
					case "Africa/Douala": xpTimeZone = new XPTimeZone(36000000000L, "WAT", "", "Africa/Douala"); break;
					// Negative offsets lie west of UTC: -36000000000 ticks is UTC-1.
					case "Atlantic/Cape_Verde": xpTimeZone = new XPTimeZone(-36000000000L, "CVT", "", "Atlantic/Cape_Verde"); break;
					case "Africa/Bangui": xpTimeZone = new XPTimeZone(36000000000L, "WAT", "", "Africa/Bangui"); break;
					case "Africa/Ndjamena": xpTimeZone = new XPTimeZone(36000000000L, "WAT", "", "Africa/Ndjamena"); break;
					case "Indian/Comoro": xpTimeZone = new XPTimeZone(108000000000L, "EAT", "", "Indian/Comoro"); break;
					case "Africa/Kinshasa": xpTimeZone = new XPTimeZone(36000000000L, "WAT", "", "Africa/Kinshasa"); break;
					case "Africa/Lubumbashi": xpTimeZone = new XPTimeZone(72000000000L, "CAT", "", "Africa/Lubumbashi"); break;
					case "Africa/Brazzaville": xpTimeZone = new XPTimeZone(36000000000L, "WAT", "", "Africa/Brazzaville"); break;
					case "Africa/Abidjan": xpTimeZone = new XPTimeZone(0L, "GMT", "", "Africa/Abidjan"); break;
					case "Africa/Djibouti": xpTimeZone = new XPTimeZone(108000000000L, "EAT", "", "Africa/Djibouti"); break;
					// "Egypt" is one of GetDaylightRule's labels. An empty name string, as most
					// arms here pass, has no arm there and yields null.
					case "Africa/Cairo": xpTimeZone = new XPTimeZone(72000000000L, "EE%sT", "Egypt", "Africa/Cairo"); break;
					case "Africa/Malabo": xpTimeZone = new XPTimeZone(36000000000L, "WAT", "", "Africa/Malabo"); break;
					case "Africa/Asmera": xpTimeZone = new XPTimeZone(108000000000L, "EAT", "", "Africa/Asmera"); break;
					case "Africa/Addis_Ababa": xpTimeZone = new XPTimeZone(108000000000L, "EAT", "", "Africa/Addis_Ababa"); break;
					case "Africa/Libreville": xpTimeZone = new XPTimeZone(36000000000L, "WAT", "", "Africa/Libreville"); break;
					case "Africa/Banjul": xpTimeZone = new XPTimeZone(0L, "GMT", "", "Africa/Banjul"); break;
					// GetDaylightRule("Ghana") returns null, because no arm carries that label.
					case "Africa/Accra": xpTimeZone = new XPTimeZone(0L, "%s", "Ghana", "Africa/Accra"); break;
					case "Africa/Conakry": xpTimeZone = new XPTimeZone(0L, "GMT", "", "Africa/Conakry"); break;
					case "Africa/Bissau": xpTimeZone = new XPTimeZone(0L, "GMT", "", "Africa/Bissau"); break;
					case "Africa/Nairobi": xpTimeZone = new XPTimeZone(108000000000L, "EAT", "", "Africa/Nairobi"); break;
					case "Africa/Maseru": xpTimeZone = new XPTimeZone(72000000000L, "SAST", "", "Africa/Maseru"); break;
					case "Africa/Monrovia": xpTimeZone = new XPTimeZone(0L, "GMT", "", "Africa/Monrovia"); break;
					case "Africa/Tripoli": xpTimeZone = new XPTimeZone(72000000000L, "EET", "", "Africa/Tripoli"); break;
					case "Indian/Antananarivo": xpTimeZone = new XPTimeZone(108000000000L, "EAT", "", "Indian/Antananarivo"); break;
					case "Africa/Blantyre": xpTimeZone = new XPTimeZone(72000000000L, "CAT", "", "Africa/Blantyre"); break;
					case "Africa/Bamako": xpTimeZone = new XPTimeZone(0L, "GMT", "", "Africa/Bamako"); break;
					case "Africa/Timbuktu": xpTimeZone = new XPTimeZone(0L, "GMT", "", "Africa/Timbuktu"); break;
					case "Africa/Nouakchott": xpTimeZone = new XPTimeZone(0L, "GMT", "", "Africa/Nouakchott"); break;
					// 144000000000 ticks is four hours.
					case "Indian/Mauritius": xpTimeZone = new XPTimeZone(144000000000L, "MUT", "", "Indian/Mauritius"); break;
					case "Indian/Mayotte": xpTimeZone = new XPTimeZone(108000000000L, "EAT", "", "Indian/Mayotte"); break;
					case "Africa/Casablanca": xpTimeZone = new XPTimeZone(0L, "WET", "", "Africa/Casablanca"); break;
					case "Africa/El_Aaiun": xpTimeZone = new XPTimeZone(0L, "WET", "", "Africa/El_Aaiun"); break;
					case "Africa/Maputo": xpTimeZone = new XPTimeZone(72000000000L, "CAT", "", "Africa/Maputo"); break;
					case "Africa/Windhoek": xpTimeZone = new XPTimeZone(36000000000L, "WA%sT", "Namibia", "Africa/Windhoek"); break;
					case "Africa/Niamey": xpTimeZone = new XPTimeZone(36000000000L, "WAT", "", "Africa/Niamey"); break;
					case "Africa/Lagos": xpTimeZone = new XPTimeZone(36000000000L, "WAT", "", "Africa/Lagos"); break;
					case "Indian/Reunion": xpTimeZone = new XPTimeZone(144000000000L, "RET", "", "Indian/Reunion"); break;
					case "Africa/Kigali": xpTimeZone = new XPTimeZone(72000000000L, "CAT", "", "Africa/Kigali"); break;
					case "Atlantic/St_Helena": xpTimeZone = new XPTimeZone(0L, "GMT", "", "Atlantic/St_Helena"); break;
					case "Africa/Sao_Tome": xpTimeZone = new XPTimeZone(0L, "GMT", "", "Africa/Sao_Tome"); break;
					case "Africa/Dakar": xpTimeZone = new XPTimeZone(0L, "GMT", "", "Africa/Dakar"); break;
					case "Indian/Mahe": xpTimeZone = new XPTimeZone(144000000000L, "SCT", "", "Indian/Mahe"); break;
					case "Africa/Freetown": xpTimeZone = new XPTimeZone(0L, "%s", "SL", "Africa/Freetown"); break;
					case "Africa/Mogadishu": xpTimeZone = new XPTimeZone(108000000000L, "EAT", "", "Africa/Mogadishu"); break;
					case "Africa/Johannesburg": xpTimeZone = new XPTimeZone(72000000000L, "SAST", "SA", "Africa/Johannesburg"); break;
					case "Africa/Khartoum": xpTimeZone = new XPTimeZone(108000000000L, "EAT", "", "Africa/Khartoum"); break;
					case "Africa/Mbabane": xpTimeZone = new XPTimeZone(72000000000L, "SAST", "", "Africa/Mbabane"); break;
					case "Africa/Dar_es_Salaam": xpTimeZone = new XPTimeZone(108000000000L, "EAT", "", "Africa/Dar_es_Salaam"); break;
					case "Africa/Lome": xpTimeZone = new XPTimeZone(0L, "GMT", "", "Africa/Lome"); break;
					case "Africa/Tunis": xpTimeZone = new XPTimeZone(36000000000L, "CE%sT", "Tunisia", "Africa/Tunis"); break;
					case "Africa/Kampala": xpTimeZone = new XPTimeZone(108000000000L, "EAT", "", "Africa/Kampala"); break;
					case "Africa/Lusaka": xpTimeZone = new XPTimeZone(72000000000L, "CAT", "", "Africa/Lusaka"); break;
					case "Africa/Harare": xpTimeZone = new XPTimeZone(72000000000L, "CAT", "", "Africa/Harare"); break;
					case "Antarctica/Casey": xpTimeZone = new XPTimeZone(288000000000L, "WST", "", "Antarctica/Casey"); break;
					case "Antarctica/Davis": xpTimeZone = new XPTimeZone(252000000000L, "DAVT", "", "Antarctica/Davis"); break;
					case "Antarctica/Mawson": xpTimeZone = new XPTimeZone(216000000000L, "MAWT", "", "Antarctica/Mawson"); break;
					case "Indian/Kerguelen": xpTimeZone = new XPTimeZone(180000000000L, "TFT", "", "Indian/Kerguelen"); break;
					case "Antarctica/DumontDUrville": xpTimeZone = new XPTimeZone(360000000000L, "DDUT", "", "Antarctica/DumontDUrville"); break;
					case "Antarctica/Syowa": xpTimeZone = new XPTimeZone(108000000000L, "SYOT", "", "Antarctica/Syowa"); break;
					case "Antarctica/Vostok": xpTimeZone = new XPTimeZone(216000000000L, "VOST", "", "Antarctica/Vostok"); break;
					case "Antarctica/Palmer": xpTimeZone = new XPTimeZone(-144000000000L, "CL%sT", "ChileAQ", "Antarctica/Palmer"); break;
					case "Antarctica/McMurdo": xpTimeZone = new XPTimeZone(432000000000L, "NZ%sT", "NZAQ", "Antarctica/McMurdo"); break;
					// 162000000000 / 36000000000 = 4.5, so this zone is UTC+4:30.
					// GetAvailableTimeZones has a separate 162000000000 case holding only
					// Asia/Kabul.
					case "Asia/Kabul": xpTimeZone = new XPTimeZone(162000000000L, "AFT", "", "Asia/Kabul"); break;
					case "Asia/Yerevan": xpTimeZone = new XPTimeZone(144000000000L, "AM%sT", "RussiaAsia", "Asia/Yerevan"); break;
					case "Asia/Baku": xpTimeZone = new XPTimeZone(144000000000L, "AZ%sT", "Azer", "Asia/Baku"); break;
					case "Asia/Bahrain": xpTimeZone = new XPTimeZone(108000000000L, "AST", "", "Asia/Bahrain"); break;
					case "Asia/Dhaka": xpTimeZone = new XPTimeZone(216000000000L, "BDT", "", "Asia/Dhaka"); break;
					case "Asia/Thimphu": xpTimeZone = new XPTimeZone(216000000000L, "BTT", "", "Asia/Thimphu"); break;
					case "Indian/Chagos": xpTimeZone = new XPTimeZone(216000000000L, "IOT", "", "Indian/Chagos"); break;
					case "Asia/Brunei": xpTimeZone = new XPTimeZone(288000000000L, "BNT", "", "Asia/Brunei"); break;
					// 234000000000 ticks is 6.5 hours. Asia/Rangoon and Indian/Cocos share this
					// value in GetAvailableTimeZones.
					case "Asia/Rangoon": xpTimeZone = new XPTimeZone(234000000000L, "MMT", "", "Asia/Rangoon"); break;
					case "Asia/Phnom_Penh": xpTimeZone = new XPTimeZone(252000000000L, "ICT", "", "Asia/Phnom_Penh"); break;
					case "Asia/Harbin": xpTimeZone = new XPTimeZone(288000000000L, "C%sT", "PRC", "Asia/Harbin"); break;
					case "Asia/Shanghai": xpTimeZone = new XPTimeZone(288000000000L, "C%sT", "PRC", "Asia/Shanghai"); break;
					case "Asia/Chongqing": xpTimeZone = new XPTimeZone(288000000000L, "C%sT", "PRC", "Asia/Chongqing"); break;
					case "Asia/Urumqi": xpTimeZone = new XPTimeZone(288000000000L, "C%sT", "PRC", "Asia/Urumqi"); break;
					case "Asia/Kashgar": xpTimeZone = new XPTimeZone(288000000000L, "C%sT", "PRC", "Asia/Kashgar"); break;
					case "Asia/Hong_Kong": xpTimeZone = new XPTimeZone(288000000000L, "HK%sT", "HK", "Asia/Hong_Kong"); break;
					case "Asia/Taipei": xpTimeZone = new XPTimeZone(288000000000L, "C%sT", "Taiwan", "Asia/Taipei"); break;
					case "Asia/Macau": xpTimeZone = new XPTimeZone(288000000000L, "C%sT", "PRC", "Asia/Macau"); break;
					case "Asia/Nicosia": xpTimeZone = new XPTimeZone(72000000000L, "EE%sT", "EUAsia", "Asia/Nicosia"); break;
					case "Asia/Tbilisi": xpTimeZone = new XPTimeZone(144000000000L, "GE%sT", "E-EurAsia", "Asia/Tbilisi"); break;
					case "Asia/Dili": xpTimeZone = new XPTimeZone(324000000000L, "TPT", "", "Asia/Dili"); break;
					// 198000000000 ticks is 5.5 hours. The "IST" alias near the end of this switch
					// builds the same offset with the ID Asia/Calcutta.
					case "Asia/Calcutta": xpTimeZone = new XPTimeZone(198000000000L, "IST", "", "Asia/Calcutta"); break;
					case "Asia/Jakarta": xpTimeZone = new XPTimeZone(252000000000L, "WIT", "", "Asia/Jakarta"); break;
					case "Asia/Pontianak": xpTimeZone = new XPTimeZone(252000000000L, "WIT", "", "Asia/Pontianak"); break;
					case "Asia/Makassar": xpTimeZone = new XPTimeZone(288000000000L, "CIT", "", "Asia/Makassar"); break;
					case "Asia/Jayapura": xpTimeZone = new XPTimeZone(324000000000L, "EIT", "", "Asia/Jayapura"); break;
					// 126000000000 ticks is 3.5 hours. The rule label "Iran" is defined in
					// GetDaylightRule with two InitializeDate calls.
					case "Asia/Tehran": xpTimeZone = new XPTimeZone(126000000000L, "IR%sT", "Iran", "Asia/Tehran"); break;
					case "Asia/Baghdad": xpTimeZone = new XPTimeZone(108000000000L, "A%sT", "Iraq", "Asia/Baghdad"); break;
					case "Asia/Jerusalem": xpTimeZone = new XPTimeZone(72000000000L, "I%sT", "Zion", "Asia/Jerusalem"); break;
					case "Asia/Tokyo": xpTimeZone = new XPTimeZone(324000000000L, "JST", "", "Asia/Tokyo"); break;
					case "Asia/Amman": xpTimeZone = new XPTimeZone(72000000000L, "EE%sT", "Jordan", "Asia/Amman"); break;
					case "Asia/Almaty": xpTimeZone = new XPTimeZone(216000000000L, "ALM%sT", "RussiaAsia", "Asia/Almaty"); break;
					case "Asia/Qyzylorda": xpTimeZone = new XPTimeZone(216000000000L, "QYZ%sT", "RussiaAsia", "Asia/Qyzylorda"); break;
					case "Asia/Aqtobe": xpTimeZone = new XPTimeZone(180000000000L, "AQT%sT", "RussiaAsia", "Asia/Aqtobe"); break;
					case "Asia/Aqtau": xpTimeZone = new XPTimeZone(144000000000L, "AQT%sT", "RussiaAsia", "Asia/Aqtau"); break;
					case "Asia/Oral": xpTimeZone = new XPTimeZone(144000000000L, "ORA%sT", "RussiaAsia", "Asia/Oral"); break;
					case "Asia/Bishkek": xpTimeZone = new XPTimeZone(180000000000L, "KG%sT", "Kirgiz", "Asia/Bishkek"); break;
					case "Asia/Seoul": xpTimeZone = new XPTimeZone(324000000000L, "K%sT", "ROK", "Asia/Seoul"); break;
					case "Asia/Pyongyang": xpTimeZone = new XPTimeZone(324000000000L, "KST", "", "Asia/Pyongyang"); break;
					case "Asia/Kuwait": xpTimeZone = new XPTimeZone(108000000000L, "AST", "", "Asia/Kuwait"); break;
					case "Asia/Vientiane": xpTimeZone = new XPTimeZone(252000000000L, "ICT", "", "Asia/Vientiane"); break;
					case "Asia/Beirut": xpTimeZone = new XPTimeZone(72000000000L, "EE%sT", "Lebanon", "Asia/Beirut"); break;
					case "Asia/Kuala_Lumpur": xpTimeZone = new XPTimeZone(288000000000L, "MYT", "", "Asia/Kuala_Lumpur"); break;
					case "Asia/Kuching": xpTimeZone = new XPTimeZone(288000000000L, "MYT", "", "Asia/Kuching"); break;
					case "Indian/Maldives": xpTimeZone = new XPTimeZone(180000000000L, "MVT", "", "Indian/Maldives"); break;
					case "Asia/Hovd": xpTimeZone = new XPTimeZone(252000000000L, "HOV%sT", "Mongol", "Asia/Hovd"); break;
					case "Asia/Ulaanbaatar": xpTimeZone = new XPTimeZone(288000000000L, "ULA%sT", "Mongol", "Asia/Ulaanbaatar"); break;
					case "Asia/Choibalsan": xpTimeZone = new XPTimeZone(324000000000L, "CHO%sT", "Mongol", "Asia/Choibalsan"); break;
					// 207000000000 ticks is 5.75 hours (5 h 45 min). Together with Pacific/Chatham
					// it is one of only two quarter-hour offsets in this table.
					case "Asia/Katmandu": xpTimeZone = new XPTimeZone(207000000000L, "NPT", "", "Asia/Katmandu"); break;
					case "Asia/Muscat": xpTimeZone = new XPTimeZone(144000000000L, "GST", "", "Asia/Muscat"); break;
					case "Asia/Karachi": xpTimeZone = new XPTimeZone(180000000000L, "PK%sT", "Pakistan", "Asia/Karachi"); break;
					case "Asia/Gaza": xpTimeZone = new XPTimeZone(72000000000L, "EE%sT", "Palestine", "Asia/Gaza"); break;
					case "Asia/Manila": xpTimeZone = new XPTimeZone(288000000000L, "PH%sT", "Phil", "Asia/Manila"); break;
					case "Asia/Qatar": xpTimeZone = new XPTimeZone(108000000000L, "AST", "", "Asia/Qatar"); break;
					case "Asia/Riyadh": xpTimeZone = new XPTimeZone(108000000000L, "AST", "", "Asia/Riyadh"); break;
					case "Asia/Singapore": xpTimeZone = new XPTimeZone(288000000000L, "SGT", "", "Asia/Singapore"); break;
					case "Asia/Colombo": xpTimeZone = new XPTimeZone(216000000000L, "LKT", "", "Asia/Colombo"); break;
					case "Asia/Damascus": xpTimeZone = new XPTimeZone(72000000000L, "EE%sT", "Syria", "Asia/Damascus"); break;
					case "Asia/Dushanbe": xpTimeZone = new XPTimeZone(180000000000L, "TJT", "", "Asia/Dushanbe"); break;
					case "Asia/Bangkok": xpTimeZone = new XPTimeZone(252000000000L, "ICT", "", "Asia/Bangkok"); break;
					case "Asia/Ashgabat": xpTimeZone = new XPTimeZone(180000000000L, "TMT", "", "Asia/Ashgabat"); break;
					case "Asia/Dubai": xpTimeZone = new XPTimeZone(144000000000L, "GST", "", "Asia/Dubai"); break;
					case "Asia/Samarkand": xpTimeZone = new XPTimeZone(180000000000L, "UZT", "", "Asia/Samarkand"); break;
					case "Asia/Tashkent": xpTimeZone = new XPTimeZone(180000000000L, "UZT", "", "Asia/Tashkent"); break;
					case "Asia/Saigon": xpTimeZone = new XPTimeZone(252000000000L, "ICT", "", "Asia/Saigon"); break;
					case "Asia/Aden": xpTimeZone = new XPTimeZone(108000000000L, "AST", "", "Asia/Aden"); break;
					// 342000000000 ticks is 9.5 hours. Its name string "Aus" has no arm in
					// GetDaylightRule, whereas Australia/Adelaide, at the same offset, uses "AS",
					// which has one.
					case "Australia/Darwin": xpTimeZone = new XPTimeZone(342000000000L, "CST", "Aus", "Australia/Darwin"); break;
					case "Australia/Perth": xpTimeZone = new XPTimeZone(288000000000L, "WST", "", "Australia/Perth"); break;
					case "Australia/Brisbane": xpTimeZone = new XPTimeZone(360000000000L, "EST", "AQ", "Australia/Brisbane"); break;
					case "Australia/Lindeman": xpTimeZone = new XPTimeZone(360000000000L, "EST", "Holiday", "Australia/Lindeman"); break;
					case "Australia/Adelaide": xpTimeZone = new XPTimeZone(342000000000L, "CST", "AS", "Australia/Adelaide"); break;
					case "Australia/Hobart": xpTimeZone = new XPTimeZone(360000000000L, "EST", "AT", "Australia/Hobart"); break;
					case "Australia/Melbourne": xpTimeZone = new XPTimeZone(360000000000L, "EST", "AV", "Australia/Melbourne"); break;
					case "Australia/Sydney": xpTimeZone = new XPTimeZone(360000000000L, "EST", "AN", "Australia/Sydney"); break;
					case "Australia/Broken_Hill": xpTimeZone = new XPTimeZone(342000000000L, "CST", "AS", "Australia/Broken_Hill"); break;
					// 378000000000 ticks is 10.5 hours. "LH" is the one GetDaylightRule label
					// whose first argument is 18000000000, half of the 36000000000 that the other
					// labels pass.
					case "Australia/Lord_Howe": xpTimeZone = new XPTimeZone(378000000000L, "LHST", "LH", "Australia/Lord_Howe"); break;
					case "Indian/Christmas": xpTimeZone = new XPTimeZone(252000000000L, "CXT", "", "Indian/Christmas"); break;
					case "Pacific/Rarotonga": xpTimeZone = new XPTimeZone(-360000000000L, "CK%sT", "Cook", "Pacific/Rarotonga"); break;
					case "Indian/Cocos": xpTimeZone = new XPTimeZone(234000000000L, "CCT", "", "Indian/Cocos"); break;
					case "Pacific/Fiji": xpTimeZone = new XPTimeZone(432000000000L, "FJ%sT", "Fiji", "Pacific/Fiji"); break;
					case "Pacific/Gambier": xpTimeZone = new XPTimeZone(-324000000000L, "GAMT", "", "Pacific/Gambier"); break;
					// -342000000000 ticks is -9.5 hours.
					case "Pacific/Marquesas": xpTimeZone = new XPTimeZone(-342000000000L, "MART", "", "Pacific/Marquesas"); break;
					case "Pacific/Tahiti": xpTimeZone = new XPTimeZone(-360000000000L, "TAHT", "", "Pacific/Tahiti"); break;
					case "Pacific/Guam": xpTimeZone = new XPTimeZone(360000000000L, "ChST", "", "Pacific/Guam"); break;
					case "Pacific/Tarawa": xpTimeZone = new XPTimeZone(432000000000L, "GILT", "", "Pacific/Tarawa"); break;
					case "Pacific/Enderbury": xpTimeZone = new XPTimeZone(468000000000L, "PHOT", "", "Pacific/Enderbury"); break;
					case "Pacific/Kiritimati": xpTimeZone = new XPTimeZone(504000000000L, "LINT", "", "Pacific/Kiritimati"); break;
					case "Pacific/Saipan": xpTimeZone = new XPTimeZone(360000000000L, "ChST", "", "Pacific/Saipan"); break;
					case "Pacific/Majuro": xpTimeZone = new XPTimeZone(432000000000L, "MHT", "", "Pacific/Majuro"); break;
					case "Pacific/Kwajalein": xpTimeZone = new XPTimeZone(432000000000L, "MHT", "", "Pacific/Kwajalein"); break;
					case "Pacific/Yap": xpTimeZone = new XPTimeZone(360000000000L, "YAPT", "", "Pacific/Yap"); break;
					case "Pacific/Truk": xpTimeZone = new XPTimeZone(360000000000L, "TRUT", "", "Pacific/Truk"); break;
					case "Pacific/Ponape": xpTimeZone = new XPTimeZone(396000000000L, "PONT", "", "Pacific/Ponape"); break;
					case "Pacific/Kosrae": xpTimeZone = new XPTimeZone(396000000000L, "KOST", "", "Pacific/Kosrae"); break;
					case "Pacific/Nauru": xpTimeZone = new XPTimeZone(432000000000L, "NRT", "", "Pacific/Nauru"); break;
					case "Pacific/Noumea": xpTimeZone = new XPTimeZone(396000000000L, "NC%sT", "NC", "Pacific/Noumea"); break;
					case "Pacific/Auckland": xpTimeZone = new XPTimeZone(432000000000L, "NZ%sT", "NZ", "Pacific/Auckland"); break;
					// 459000000000 ticks is 12.75 hours. Its "Chatham" rule differs from "NZ" only
					// in its two 99000000000 arguments.
					case "Pacific/Chatham": xpTimeZone = new XPTimeZone(459000000000L, "CHA%sT", "Chatham", "Pacific/Chatham"); break;
					case "Pacific/Niue": xpTimeZone = new XPTimeZone(-396000000000L, "NUT", "", "Pacific/Niue"); break;
					// 414000000000 ticks is 11.5 hours.
					case "Pacific/Norfolk": xpTimeZone = new XPTimeZone(414000000000L, "NFT", "", "Pacific/Norfolk"); break;
					case "Pacific/Palau": xpTimeZone = new XPTimeZone(324000000000L, "PWT", "", "Pacific/Palau"); break;
					case "Pacific/Port_Moresby": xpTimeZone = new XPTimeZone(360000000000L, "PGT", "", "Pacific/Port_Moresby"); break;
					case "Pacific/Pitcairn": xpTimeZone = new XPTimeZone(-288000000000L, "PST", "", "Pacific/Pitcairn"); break;
					case "Pacific/Pago_Pago": xpTimeZone = new XPTimeZone(-396000000000L, "SST", "", "Pacific/Pago_Pago"); break;
					case "Pacific/Apia": xpTimeZone = new XPTimeZone(-396000000000L, "WST", "", "Pacific/Apia"); break;
					case "Pacific/Guadalcanal": xpTimeZone = new XPTimeZone(396000000000L, "SBT", "", "Pacific/Guadalcanal"); break;
					case "Pacific/Fakaofo": xpTimeZone = new XPTimeZone(-360000000000L, "TKT", "", "Pacific/Fakaofo"); break;
					case "Pacific/Tongatapu": xpTimeZone = new XPTimeZone(468000000000L, "TO%sT", "Tonga", "Pacific/Tongatapu"); break;
					case "Pacific/Funafuti": xpTimeZone = new XPTimeZone(432000000000L, "TVT", "", "Pacific/Funafuti"); break;
					case "Pacific/Johnston": xpTimeZone = new XPTimeZone(-360000000000L, "HST", "", "Pacific/Johnston"); break;
					case "Pacific/Midway": xpTimeZone = new XPTimeZone(-396000000000L, "SST", "", "Pacific/Midway"); break;
					case "Pacific/Wake": xpTimeZone = new XPTimeZone(432000000000L, "WAKT", "", "Pacific/Wake"); break;
					case "Pacific/Efate": xpTimeZone = new XPTimeZone(396000000000L, "VU%sT", "Vanuatu", "Pacific/Efate"); break;
					case "Pacific/Wallis": xpTimeZone = new XPTimeZone(432000000000L, "WFT", "", "Pacific/Wallis"); break;
					// This label holds a slash instead of a "%s" placeholder. The same form
					// appears for Europe/Belfast, Europe/Dublin and Europe/Moscow.
					case "Europe/London": xpTimeZone = new XPTimeZone(0L, "GMT/BST", "EU", "Europe/London"); break;
					case "Europe/Belfast": xpTimeZone = new XPTimeZone(0L, "GMT/BST", "EU", "Europe/Belfast"); break;
					case "Europe/Dublin": xpTimeZone = new XPTimeZone(0L, "GMT/IST", "EU", "Europe/Dublin"); break;
					case "Europe/Tirane": xpTimeZone = new XPTimeZone(36000000000L, "CE%sT", "EU", "Europe/Tirane"); break;
					case "Europe/Andorra": xpTimeZone = new XPTimeZone(36000000000L, "CE%sT", "EU", "Europe/Andorra"); break;
					case "Europe/Vienna": xpTimeZone = new XPTimeZone(36000000000L, "CE%sT", "EU", "Europe/Vienna"); break;
					case "Europe/Minsk": xpTimeZone = new XPTimeZone(72000000000L, "EE%sT", "Russia", "Europe/Minsk"); break;
					case "Europe/Brussels": xpTimeZone = new XPTimeZone(36000000000L, "CE%sT", "EU", "Europe/Brussels"); break;
					case "Europe/Sofia": xpTimeZone = new XPTimeZone(72000000000L, "EE%sT", "EU", "Europe/Sofia"); break;
					case "Europe/Prague": xpTimeZone = new XPTimeZone(36000000000L, "CE%sT", "EU", "Europe/Prague"); break;
					case "Europe/Copenhagen": xpTimeZone = new XPTimeZone(36000000000L, "CE%sT", "EU", "Europe/Copenhagen"); break;
					case "Atlantic/Faeroe": xpTimeZone = new XPTimeZone(0L, "WE%sT", "EU", "Atlantic/Faeroe"); break;
					case "America/Danmarkshavn": xpTimeZone = new XPTimeZone(0L, "GMT", "", "America/Danmarkshavn"); break;
					case "America/Scoresbysund": xpTimeZone = new XPTimeZone(-36000000000L, "EG%sT", "EU", "America/Scoresbysund"); break;
					case "America/Godthab": xpTimeZone = new XPTimeZone(-108000000000L, "WG%sT", "EU", "America/Godthab"); break;
					case "America/Thule": xpTimeZone = new XPTimeZone(-144000000000L, "A%sT", "Thule", "America/Thule"); break;
					case "Europe/Tallinn": xpTimeZone = new XPTimeZone(72000000000L, "EE%sT", "EU", "Europe/Tallinn"); break;
					case "Europe/Helsinki": xpTimeZone = new XPTimeZone(72000000000L, "EE%sT", "EU", "Europe/Helsinki"); break;
					case "Europe/Paris": xpTimeZone = new XPTimeZone(36000000000L, "CE%sT", "EU", "Europe/Paris"); break;
					case "Europe/Berlin": xpTimeZone = new XPTimeZone(36000000000L, "CE%sT", "EU", "Europe/Berlin"); break;
					case "Europe/Gibraltar": xpTimeZone = new XPTimeZone(36000000000L, "CE%sT", "EU", "Europe/Gibraltar"); break;
					case "Europe/Athens": xpTimeZone = new XPTimeZone(72000000000L, "EE%sT", "EU", "Europe/Athens"); break;
					case "Europe/Budapest": xpTimeZone = new XPTimeZone(36000000000L, "CE%sT", "EU", "Europe/Budapest"); break;
					case "Atlantic/Reykjavik": xpTimeZone = new XPTimeZone(0L, "GMT", "", "Atlantic/Reykjavik"); break;
					case "Europe/Rome": xpTimeZone = new XPTimeZone(36000000000L, "CE%sT", "EU", "Europe/Rome"); break;
					case "Europe/Riga": xpTimeZone = new XPTimeZone(72000000000L, "EE%sT", "EU", "Europe/Riga"); break;
					case "Europe/Vaduz": xpTimeZone = new XPTimeZone(36000000000L, "CE%sT", "EU", "Europe/Vaduz"); break;
					case "Europe/Vilnius": xpTimeZone = new XPTimeZone(72000000000L, "EET", "", "Europe/Vilnius"); break;
					case "Europe/Luxembourg": xpTimeZone = new XPTimeZone(36000000000L, "CE%sT", "EU", "Europe/Luxembourg"); break;
					case "Europe/Malta": xpTimeZone = new XPTimeZone(36000000000L, "CE%sT", "EU", "Europe/Malta"); break;
					case "Europe/Chisinau": xpTimeZone = new XPTimeZone(72000000000L, "EE%sT", "EU", "Europe/Chisinau"); break;
					case "Europe/Monaco": xpTimeZone = new XPTimeZone(36000000000L, "CE%sT", "EU", "Europe/Monaco"); break;
					case "Europe/Amsterdam": xpTimeZone = new XPTimeZone(36000000000L, "CE%sT", "EU", "Europe/Amsterdam"); break;
					case "Europe/Oslo": xpTimeZone = new XPTimeZone(36000000000L, "CE%sT", "EU", "Europe/Oslo"); break;
					case "Europe/Warsaw": xpTimeZone = new XPTimeZone(36000000000L, "CE%sT", "EU", "Europe/Warsaw"); break;
					case "Europe/Lisbon": xpTimeZone = new XPTimeZone(0L, "WE%sT", "EU", "Europe/Lisbon"); break;
					case "Atlantic/Azores": xpTimeZone = new XPTimeZone(-36000000000L, "AZO%sT", "EU", "Atlantic/Azores"); break;
					case "Atlantic/Madeira": xpTimeZone = new XPTimeZone(0L, "WE%sT", "EU", "Atlantic/Madeira"); break;
					case "Europe/Bucharest": xpTimeZone = new XPTimeZone(72000000000L, "EE%sT", "EU", "Europe/Bucharest"); break;
					case "Europe/Kaliningrad": xpTimeZone = new XPTimeZone(72000000000L, "EE%sT", "Russia", "Europe/Kaliningrad"); break;
					case "Europe/Moscow": xpTimeZone = new XPTimeZone(108000000000L, "MSK/MSD", "Russia", "Europe/Moscow"); break;
					case "Europe/Samara": xpTimeZone = new XPTimeZone(144000000000L, "SAM%sT", "Russia", "Europe/Samara"); break;
					case "Asia/Yekaterinburg": xpTimeZone = new XPTimeZone(180000000000L, "YEK%sT", "Russia", "Asia/Yekaterinburg"); break;
					case "Asia/Omsk": xpTimeZone = new XPTimeZone(216000000000L, "OMS%sT", "Russia", "Asia/Omsk"); break;
					case "Asia/Novosibirsk": xpTimeZone = new XPTimeZone(216000000000L, "NOV%sT", "Russia", "Asia/Novosibirsk"); break;
					case "Asia/Krasnoyarsk": xpTimeZone = new XPTimeZone(252000000000L, "KRA%sT", "Russia", "Asia/Krasnoyarsk"); break;
					case "Asia/Irkutsk": xpTimeZone = new XPTimeZone(288000000000L, "IRK%sT", "Russia", "Asia/Irkutsk"); break;
					case "Asia/Yakutsk": xpTimeZone = new XPTimeZone(324000000000L, "YAK%sT", "Russia", "Asia/Yakutsk"); break;
					case "Asia/Vladivostok": xpTimeZone = new XPTimeZone(360000000000L, "VLA%sT", "Russia", "Asia/Vladivostok"); break;
					case "Asia/Sakhalin": xpTimeZone = new XPTimeZone(360000000000L, "SAK%sT", "Russia", "Asia/Sakhalin"); break;
					case "Asia/Magadan": xpTimeZone = new XPTimeZone(396000000000L, "MAG%sT", "Russia", "Asia/Magadan"); break;
					case "Asia/Kamchatka": xpTimeZone = new XPTimeZone(432000000000L, "PET%sT", "Russia", "Asia/Kamchatka"); break;
					case "Asia/Anadyr": xpTimeZone = new XPTimeZone(432000000000L, "ANA%sT", "Russia", "Asia/Anadyr"); break;
					case "Europe/Madrid": xpTimeZone = new XPTimeZone(36000000000L, "CE%sT", "EU", "Europe/Madrid"); break;
					case "Africa/Ceuta": xpTimeZone = new XPTimeZone(36000000000L, "CE%sT", "EU", "Africa/Ceuta"); break;
					case "Atlantic/Canary": xpTimeZone = new XPTimeZone(0L, "WE%sT", "EU", "Atlantic/Canary"); break;
					case "Europe/Stockholm": xpTimeZone = new XPTimeZone(36000000000L, "CE%sT", "EU", "Europe/Stockholm"); break;
					case "Europe/Zurich": xpTimeZone = new XPTimeZone(36000000000L, "CE%sT", "EU", "Europe/Zurich"); break;
					case "Europe/Istanbul": xpTimeZone = new XPTimeZone(72000000000L, "EE%sT", "EU", "Europe/Istanbul"); break;
					case "Europe/Kiev": xpTimeZone = new XPTimeZone(72000000000L, "EE%sT", "EU", "Europe/Kiev"); break;
					case "Europe/Uzhgorod": xpTimeZone = new XPTimeZone(72000000000L, "EE%sT", "EU", "Europe/Uzhgorod"); break;
					case "Europe/Zaporozhye": xpTimeZone = new XPTimeZone(72000000000L, "EE%sT", "EU", "Europe/Zaporozhye"); break;
					case "Europe/Simferopol": xpTimeZone = new XPTimeZone(72000000000L, "EE%sT", "EU", "Europe/Simferopol"); break;
					case "Europe/Belgrade": xpTimeZone = new XPTimeZone(36000000000L, "CE%sT", "EU", "Europe/Belgrade"); break;
					// -180000000000 ticks is -5 hours, with rule label "US". The "EST" alias
					// further down builds an equal-valued zone with this same ID.
					case "America/New_York": xpTimeZone = new XPTimeZone(-180000000000L, "E%sT", "US", "America/New_York"); break;
					case "America/Chicago": xpTimeZone = new XPTimeZone(-216000000000L, "C%sT", "US", "America/Chicago"); break;
					case "America/North_Dakota/Center": xpTimeZone = new XPTimeZone(-216000000000L, "C%sT", "US", "America/North_Dakota/Center"); break;
					case "America/Denver": xpTimeZone = new XPTimeZone(-252000000000L, "M%sT", "US", "America/Denver"); break;
					case "America/Los_Angeles": xpTimeZone = new XPTimeZone(-288000000000L, "P%sT", "US", "America/Los_Angeles"); break;
					case "America/Juneau": xpTimeZone = new XPTimeZone(-324000000000L, "AK%sT", "US", "America/Juneau"); break;
					case "America/Yakutat": xpTimeZone = new XPTimeZone(-324000000000L, "AK%sT", "US", "America/Yakutat"); break;
					case "America/Anchorage": xpTimeZone = new XPTimeZone(-324000000000L, "AK%sT", "US", "America/Anchorage"); break;
					case "America/Nome": xpTimeZone = new XPTimeZone(-324000000000L, "AK%sT", "US", "America/Nome"); break;
					case "America/Adak": xpTimeZone = new XPTimeZone(-360000000000L, "HA%sT", "US", "America/Adak"); break;
					case "Pacific/Honolulu": xpTimeZone = new XPTimeZone(-360000000000L, "HST", "", "Pacific/Honolulu"); break;
					case "America/Phoenix": xpTimeZone = new XPTimeZone(-252000000000L, "MST", "", "America/Phoenix"); break;
					case "America/Boise": xpTimeZone = new XPTimeZone(-252000000000L, "M%sT", "US", "America/Boise"); break;
					// Same -5 hour offset as America/New_York, but with an empty name string and
					// the fixed label "EST", so GetDaylightRule gives null for it.
					case "America/Indianapolis": xpTimeZone = new XPTimeZone(-180000000000L, "EST", "", "America/Indianapolis"); break;
					case "America/Indiana/Marengo": xpTimeZone = new XPTimeZone(-180000000000L, "EST", "", "America/Indiana/Marengo"); break;
					case "America/Indiana/Knox": xpTimeZone = new XPTimeZone(-180000000000L, "EST", "", "America/Indiana/Knox"); break;
					case "America/Indiana/Vevay": xpTimeZone = new XPTimeZone(-180000000000L, "EST", "", "America/Indiana/Vevay"); break;
					case "America/Louisville": xpTimeZone = new XPTimeZone(-180000000000L, "E%sT", "US", "America/Louisville"); break;
					case "America/Kentucky/Monticello": xpTimeZone = new XPTimeZone(-180000000000L, "E%sT", "US", "America/Kentucky/Monticello"); break;
					case "America/Detroit": xpTimeZone = new XPTimeZone(-180000000000L, "E%sT", "US", "America/Detroit"); break;
					case "America/Menominee": xpTimeZone = new XPTimeZone(-216000000000L, "C%sT", "US", "America/Menominee"); break;
					// -126000000000 ticks is -3.5 hours, matching the -126000000000 case in
					// GetAvailableTimeZones.
					case "America/St_Johns": xpTimeZone = new XPTimeZone(-126000000000L, "N%sT", "StJohns", "America/St_Johns"); break;
					case "America/Goose_Bay": xpTimeZone = new XPTimeZone(-144000000000L, "A%sT", "StJohns", "America/Goose_Bay"); break;
					case "America/Halifax": xpTimeZone = new XPTimeZone(-144000000000L, "A%sT", "Halifax", "America/Halifax"); break;
					case "America/Glace_Bay": xpTimeZone = new XPTimeZone(-144000000000L, "A%sT", "Halifax", "America/Glace_Bay"); break;
					case "America/Montreal": xpTimeZone = new XPTimeZone(-180000000000L, "E%sT", "Mont", "America/Montreal"); break;
					case "America/Thunder_Bay": xpTimeZone = new XPTimeZone(-180000000000L, "E%sT", "Canada", "America/Thunder_Bay"); break;
					case "America/Nipigon": xpTimeZone = new XPTimeZone(-180000000000L, "E%sT", "Canada", "America/Nipigon"); break;
					case "America/Rainy_River": xpTimeZone = new XPTimeZone(-216000000000L, "C%sT", "Canada", "America/Rainy_River"); break;
					case "America/Winnipeg": xpTimeZone = new XPTimeZone(-216000000000L, "C%sT", "Winn", "America/Winnipeg"); break;
					case "America/Regina": xpTimeZone = new XPTimeZone(-216000000000L, "CST", "", "America/Regina"); break;
					case "America/Swift_Current": xpTimeZone = new XPTimeZone(-216000000000L, "CST", "", "America/Swift_Current"); break;
					case "America/Edmonton": xpTimeZone = new XPTimeZone(-252000000000L, "M%sT", "Edm", "America/Edmonton"); break;
					case "America/Vancouver": xpTimeZone = new XPTimeZone(-288000000000L, "P%sT", "Vanc", "America/Vancouver"); break;
					case "America/Dawson_Creek": xpTimeZone = new XPTimeZone(-252000000000L, "MST", "", "America/Dawson_Creek"); break;
					case "America/Pangnirtung": xpTimeZone = new XPTimeZone(-180000000000L, "E%sT", "Canada", "America/Pangnirtung"); break;
					case "America/Iqaluit": xpTimeZone = new XPTimeZone(-180000000000L, "E%sT", "Canada", "America/Iqaluit"); break;
					case "America/Rankin_Inlet": xpTimeZone = new XPTimeZone(-216000000000L, "C%sT", "Canada", "America/Rankin_Inlet"); break;
					case "America/Cambridge_Bay": xpTimeZone = new XPTimeZone(-252000000000L, "M%sT", "Canada", "America/Cambridge_Bay"); break;
					case "America/Yellowknife": xpTimeZone = new XPTimeZone(-252000000000L, "M%sT", "NT_YK", "America/Yellowknife"); break;
					case "America/Inuvik": xpTimeZone = new XPTimeZone(-252000000000L, "M%sT", "NT_YK", "America/Inuvik"); break;
					case "America/Whitehorse": xpTimeZone = new XPTimeZone(-288000000000L, "P%sT", "NT_YK", "America/Whitehorse"); break;
					case "America/Dawson": xpTimeZone = new XPTimeZone(-288000000000L, "P%sT", "NT_YK", "America/Dawson"); break;
					case "America/Cancun": xpTimeZone = new XPTimeZone(-216000000000L, "C%sT", "Mexico", "America/Cancun"); break;
					case "America/Merida": xpTimeZone = new XPTimeZone(-216000000000L, "C%sT", "Mexico", "America/Merida"); break;
					case "America/Monterrey": xpTimeZone = new XPTimeZone(-216000000000L, "C%sT", "Mexico", "America/Monterrey"); break;
					case "America/Mexico_City": xpTimeZone = new XPTimeZone(-216000000000L, "C%sT", "Mexico", "America/Mexico_City"); break;
					case "America/Chihuahua": xpTimeZone = new XPTimeZone(-252000000000L, "M%sT", "Mexico", "America/Chihuahua"); break;
					case "America/Hermosillo": xpTimeZone = new XPTimeZone(-252000000000L, "MST", "", "America/Hermosillo"); break;
					case "America/Mazatlan": xpTimeZone = new XPTimeZone(-252000000000L, "M%sT", "Mexico", "America/Mazatlan"); break;
					case "America/Tijuana": xpTimeZone = new XPTimeZone(-288000000000L, "P%sT", "Mexico", "America/Tijuana"); break;
					case "America/Anguilla": xpTimeZone = new XPTimeZone(-144000000000L, "AST", "", "America/Anguilla"); break;
					case "America/Antigua": xpTimeZone = new XPTimeZone(-144000000000L, "AST", "", "America/Antigua"); break;
					case "America/Nassau": xpTimeZone = new XPTimeZone(-180000000000L, "E%sT", "Bahamas", "America/Nassau"); break;
					case "America/Barbados": xpTimeZone = new XPTimeZone(-144000000000L, "A%sT", "Barb", "America/Barbados"); break;
					case "America/Belize": xpTimeZone = new XPTimeZone(-216000000000L, "C%sT", "Belize", "America/Belize"); break;
					case "Atlantic/Bermuda": xpTimeZone = new XPTimeZone(-144000000000L, "A%sT", "Bahamas", "Atlantic/Bermuda"); break;
					case "America/Cayman": xpTimeZone = new XPTimeZone(-180000000000L, "EST", "", "America/Cayman"); break;
					case "America/Costa_Rica": xpTimeZone = new XPTimeZone(-216000000000L, "C%sT", "CR", "America/Costa_Rica"); break;
					case "America/Havana": xpTimeZone = new XPTimeZone(-180000000000L, "C%sT", "Cuba", "America/Havana"); break;
					case "America/Dominica": xpTimeZone = new XPTimeZone(-144000000000L, "AST", "", "America/Dominica"); break;
					case "America/Santo_Domingo": xpTimeZone = new XPTimeZone(-144000000000L, "AST", "", "America/Santo_Domingo"); break;
					case "America/El_Salvador": xpTimeZone = new XPTimeZone(-216000000000L, "C%sT", "Salv", "America/El_Salvador"); break;
					case "America/Grenada": xpTimeZone = new XPTimeZone(-144000000000L, "AST", "", "America/Grenada"); break;
					case "America/Guadeloupe": xpTimeZone = new XPTimeZone(-144000000000L, "AST", "", "America/Guadeloupe"); break;
					case "America/Guatemala": xpTimeZone = new XPTimeZone(-216000000000L, "C%sT", "Guat", "America/Guatemala"); break;
					case "America/Port-au-Prince": xpTimeZone = new XPTimeZone(-180000000000L, "E%sT", "Haiti", "America/Port-au-Prince"); break;
					case "America/Tegucigalpa": xpTimeZone = new XPTimeZone(-216000000000L, "C%sT", "Salv", "America/Tegucigalpa"); break;
					case "America/Jamaica": xpTimeZone = new XPTimeZone(-180000000000L, "EST", "", "America/Jamaica"); break;
					case "America/Martinique": xpTimeZone = new XPTimeZone(-144000000000L, "AST", "", "America/Martinique"); break;
					case "America/Montserrat": xpTimeZone = new XPTimeZone(-144000000000L, "AST", "", "America/Montserrat"); break;
					case "America/Managua": xpTimeZone = new XPTimeZone(-216000000000L, "CST", "", "America/Managua"); break;
					case "America/Panama": xpTimeZone = new XPTimeZone(-180000000000L, "EST", "", "America/Panama"); break;
					case "America/Puerto_Rico": xpTimeZone = new XPTimeZone(-144000000000L, "AST", "", "America/Puerto_Rico"); break;
					case "America/St_Kitts": xpTimeZone = new XPTimeZone(-144000000000L, "AST", "", "America/St_Kitts"); break;
					case "America/St_Lucia": xpTimeZone = new XPTimeZone(-144000000000L, "AST", "", "America/St_Lucia"); break;
					case "America/Miquelon": xpTimeZone = new XPTimeZone(-108000000000L, "PM%sT", "Mont", "America/Miquelon"); break;
					case "America/St_Vincent": xpTimeZone = new XPTimeZone(-144000000000L, "AST", "", "America/St_Vincent"); break;
					case "America/Grand_Turk": xpTimeZone = new XPTimeZone(-180000000000L, "E%sT", "TC", "America/Grand_Turk"); break;
					case "America/Tortola": xpTimeZone = new XPTimeZone(-144000000000L, "AST", "", "America/Tortola"); break;
					case "America/St_Thomas": xpTimeZone = new XPTimeZone(-144000000000L, "AST", "", "America/St_Thomas"); break;
					case "America/Buenos_Aires": xpTimeZone = new XPTimeZone(-108000000000L, "ART", "", "America/Buenos_Aires"); break;
					case "America/Cordoba": xpTimeZone = new XPTimeZone(-108000000000L, "ART", "", "America/Cordoba"); break;
					case "America/Jujuy": xpTimeZone = new XPTimeZone(-108000000000L, "ART", "", "America/Jujuy"); break;
					case "America/Catamarca": xpTimeZone = new XPTimeZone(-108000000000L, "ART", "", "America/Catamarca"); break;
					case "America/Mendoza": xpTimeZone = new XPTimeZone(-108000000000L, "ART", "", "America/Mendoza"); break;
					case "America/Aruba": xpTimeZone = new XPTimeZone(-144000000000L, "AST", "", "America/Aruba"); break;
					case "America/La_Paz": xpTimeZone = new XPTimeZone(-144000000000L, "BOT", "", "America/La_Paz"); break;
					case "America/Noronha": xpTimeZone = new XPTimeZone(-72000000000L, "FNT", "", "America/Noronha"); break;
					case "America/Belem": xpTimeZone = new XPTimeZone(-108000000000L, "BRT", "", "America/Belem"); break;
					case "America/Fortaleza": xpTimeZone = new XPTimeZone(-108000000000L, "BR%sT", "Brazil", "America/Fortaleza"); break;
					case "America/Recife": xpTimeZone = new XPTimeZone(-108000000000L, "BR%sT", "Brazil", "America/Recife"); break;
					case "America/Araguaina": xpTimeZone = new XPTimeZone(-108000000000L, "BR%sT", "Brazil", "America/Araguaina"); break;
					case "America/Maceio": xpTimeZone = new XPTimeZone(-108000000000L, "BR%sT", "Brazil", "America/Maceio"); break;
					case "America/Sao_Paulo": xpTimeZone = new XPTimeZone(-108000000000L, "BR%sT", "Brazil", "America/Sao_Paulo"); break;
					case "America/Cuiaba": xpTimeZone = new XPTimeZone(-144000000000L, "AM%sT", "Brazil", "America/Cuiaba"); break;
					case "America/Porto_Velho": xpTimeZone = new XPTimeZone(-144000000000L, "AMT", "", "America/Porto_Velho"); break;
					case "America/Boa_Vista": xpTimeZone = new XPTimeZone(-144000000000L, "AMT", "", "America/Boa_Vista"); break;
					case "America/Manaus": xpTimeZone = new XPTimeZone(-144000000000L, "AMT", "", "America/Manaus"); break;
					case "America/Eirunepe": xpTimeZone = new XPTimeZone(-180000000000L, "ACT", "", "America/Eirunepe"); break;
					case "America/Rio_Branco": xpTimeZone = new XPTimeZone(-180000000000L, "ACT", "", "America/Rio_Branco"); break;
					case "America/Santiago": xpTimeZone = new XPTimeZone(-144000000000L, "CL%sT", "Chile", "America/Santiago"); break;
					case "Pacific/Easter": xpTimeZone = new XPTimeZone(-216000000000L, "EAS%sT", "Chile", "Pacific/Easter"); break;
					case "America/Bogota": xpTimeZone = new XPTimeZone(-180000000000L, "CO%sT", "CO", "America/Bogota"); break;
					case "America/Curacao": xpTimeZone = new XPTimeZone(-144000000000L, "AST", "", "America/Curacao"); break;
					case "America/Guayaquil": xpTimeZone = new XPTimeZone(-180000000000L, "ECT", "", "America/Guayaquil"); break;
					case "Pacific/Galapagos": xpTimeZone = new XPTimeZone(-216000000000L, "GALT", "", "Pacific/Galapagos"); break;
					case "Atlantic/Stanley": xpTimeZone = new XPTimeZone(-144000000000L, "FK%sT", "Falk", "Atlantic/Stanley"); break;
					case "America/Cayenne": xpTimeZone = new XPTimeZone(-108000000000L, "GFT", "", "America/Cayenne"); break;
					case "America/Guyana": xpTimeZone = new XPTimeZone(-144000000000L, "GYT", "", "America/Guyana"); break;
					case "America/Asuncion": xpTimeZone = new XPTimeZone(-144000000000L, "PY%sT", "Para", "America/Asuncion"); break;
					case "America/Lima": xpTimeZone = new XPTimeZone(-180000000000L, "PE%sT", "Peru", "America/Lima"); break;
					case "Atlantic/South_Georgia": xpTimeZone = new XPTimeZone(-72000000000L, "GST", "", "Atlantic/South_Georgia"); break;
					case "America/Paramaribo": xpTimeZone = new XPTimeZone(-108000000000L, "SRT", "", "America/Paramaribo"); break;
					case "America/Port_of_Spain": xpTimeZone = new XPTimeZone(-144000000000L, "AST", "", "America/Port_of_Spain"); break;
					case "America/Montevideo": xpTimeZone = new XPTimeZone(-108000000000L, "UY%sT", "Uruguay", "America/Montevideo"); break;
					case "America/Caracas": xpTimeZone = new XPTimeZone(-144000000000L, "VET", "", "America/Caracas"); break;
					// The abbreviation arms from here on build zones whose tz ID is a region name
					// rather than the abbreviation. For example, "PST" returns the same values as
					// "America/Los_Angeles", so code that reads the ID back gets the region name.
					// -288000000000 ticks is -8 hours.
					case "PST": xpTimeZone = new XPTimeZone(-288000000000L, "P%sT", "US", "America/Los_Angeles"); break;
					case "MST": xpTimeZone = new XPTimeZone(-252000000000L, "M%sT", "US", "America/Denver"); break;
					case "CST": xpTimeZone = new XPTimeZone(-216000000000L, "C%sT", "US", "America/Chicago"); break;
					case "EST": xpTimeZone = new XPTimeZone(-180000000000L, "E%sT", "US", "America/New_York"); break;
					// "AST" resolves to the Anchorage values, -9 hours with rule label "US". The
					// -4 hour zones labelled "AST", such as America/Anguilla, are reached only by
					// their full names.
					case "AST": xpTimeZone = new XPTimeZone(-324000000000L, "AK%sT", "US", "America/Anchorage"); break;
					case "HST": xpTimeZone = new XPTimeZone(-360000000000L, "HST", "", "Pacific/Honolulu"); break;
					// "WET", "CET" and "EET" also appear in availableTimeZones. Here they build
					// the Europe/Lisbon, Europe/Berlin and Europe/Helsinki values respectively.
					case "WET": xpTimeZone = new XPTimeZone(0L, "WE%sT", "EU", "Europe/Lisbon"); break;
					case "CET": xpTimeZone = new XPTimeZone(36000000000L, "CE%sT", "EU", "Europe/Berlin"); break;
					case "EET": xpTimeZone = new XPTimeZone(72000000000L, "EE%sT", "EU", "Europe/Helsinki"); break;
					case "CAT": xpTimeZone = new XPTimeZone(72000000000L, "CAT", "", "Africa/Harare"); break;
					case "EAT": xpTimeZone = new XPTimeZone(108000000000L, "EAT", "", "Africa/Nairobi"); break;
					case "IST": xpTimeZone = new XPTimeZone(198000000000L, "IST", "", "Asia/Calcutta"); break;
					case "JST": xpTimeZone = new XPTimeZone(324000000000L, "JST", "", "Asia/Tokyo"); break;
					// "NST" resolves to the Pacific/Auckland values: +12 hours (432000000000
					// ticks) with rule label "NZ".
					case "NST": xpTimeZone = new XPTimeZone(432000000000L, "NZ%sT", "NZ", "Pacific/Auckland"); break;
					// Catches every other string, including "", "UTC" (which GetAvailableTimeZones
					// returns for offset 0) and "MET" (listed in availableTimeZones). The result
					// is UTC+0 with label and ID "GMT" and an empty name string. A misspelled or
					// wrongly cased name therefore does not fail; it quietly becomes GMT.
					default: xpTimeZone = new XPTimeZone(0L, "GMT", "", "GMT"); break;
				}
			} 
			catch (Exception xpe) 
			{
				// Any exception from an XPTimeZone constructor is rethrown as whatever
				// XPException.GetInstance returns for it.
				throw XPException.GetInstance(xpe);
			}
			// This is null only for "-1"; in every other case it is a newly built zone.
			return xpTimeZone;
		}

		/// <summary>
		/// <p>Gets an array of available timezones list for a given offsetInTicks</p>
		///	<p>It uses its internal AvailableTimeZones which is derived from unxcalendar.html
		///	http://www.worldtimeonline.net/References/unixcalendar.htm</p>
		///
		///	<p>Example logic is mentioned in the same url</p>
		/// </summary>
		/// <param name="offsetInTicks">Timezone offset in ticks to which the a list of timezones are returned</param>
		/// <returns>Returns string array of timezine names for a given offset in ticks</returns>
		public static string[] GetAvailableTimeZones(long offsetInTicks)
		{
			// The offset must equal a listed constant exactly: nothing is rounded and daylight
			// saving is not considered, so a DST-adjusted -4 hours returns the -4 hour list, not
			// New York's. For example, MilliSecondsToTicks(-18000000) = -180000000000, which
			// selects the -5 hour case and returns 25 names starting with America/New_York.
			ArrayList alTimeZones = new ArrayList();
			string [] sTimeZones;
			int i;
			// A switch on long constants. An offset with no case, such as -432000000000 (-12
			// hours) or any value that is not a whole listed offset, leaves the list empty.
			switch (offsetInTicks)
			{
				// -396000000000 ticks is -11 hours. The cases are not in numeric order (-9 hours
				// comes before -10 hours), which has no effect on matching.
				case -396000000000L :
					alTimeZones.Add("Pacific/Niue");
					alTimeZones.Add("Pacific/Pago_Pago");
					alTimeZones.Add("Pacific/Apia");
					alTimeZones.Add("Pacific/Midway");
					break;
				case -324000000000L :
					alTimeZones.Add("Pacific/Gambier");
					alTimeZones.Add("America/Juneau");
					alTimeZones.Add("America/Yakutat");
					alTimeZones.Add("America/Anchorage");
					alTimeZones.Add("America/Nome");
					break;
				case -360000000000L :
					alTimeZones.Add("Pacific/Rarotonga");
					alTimeZones.Add("Pacific/Tahiti");
					alTimeZones.Add("Pacific/Fakaofo");
					alTimeZones.Add("Pacific/Johnston");
					alTimeZones.Add("America/Adak");
					alTimeZones.Add("Pacific/Honolulu");
					break;
				// -9.5 hours, with a single zone.
				case -342000000000L :
					alTimeZones.Add("Pacific/Marquesas");
					break;
				case -288000000000L :
					alTimeZones.Add("Pacific/Pitcairn");
					alTimeZones.Add("America/Los_Angeles");
					alTimeZones.Add("America/Vancouver");
					alTimeZones.Add("America/Whitehorse");
					alTimeZones.Add("America/Dawson");
					alTimeZones.Add("America/Tijuana");
					break;
				case -252000000000L :
					alTimeZones.Add("America/Denver");
					alTimeZones.Add("America/Phoenix");
					alTimeZones.Add("America/Boise");
					alTimeZones.Add("America/Edmonton");
					alTimeZones.Add("America/Dawson_Creek");
					alTimeZones.Add("America/Cambridge_Bay");
					alTimeZones.Add("America/Yellowknife");
					alTimeZones.Add("America/Inuvik");
					alTimeZones.Add("America/Chihuahua");
					alTimeZones.Add("America/Hermosillo");
					alTimeZones.Add("America/Mazatlan");
					break;
				case -216000000000L :
					alTimeZones.Add("America/Chicago");
					alTimeZones.Add("America/North_Dakota/Center");
					alTimeZones.Add("America/Menominee");
					alTimeZones.Add("America/Rainy_River");
					alTimeZones.Add("America/Winnipeg");
					alTimeZones.Add("America/Regina");
					alTimeZones.Add("America/Swift_Current");
					alTimeZones.Add("America/Rankin_Inlet");
					alTimeZones.Add("America/Cancun");
					alTimeZones.Add("America/Merida");
					alTimeZones.Add("America/Monterrey");
					alTimeZones.Add("America/Mexico_City");
					alTimeZones.Add("America/Belize");
					alTimeZones.Add("America/Costa_Rica");
					alTimeZones.Add("America/El_Salvador");
					alTimeZones.Add("America/Guatemala");
					alTimeZones.Add("America/Tegucigalpa");
					alTimeZones.Add("America/Managua");
					alTimeZones.Add("Pacific/Easter");
					alTimeZones.Add("Pacific/Galapagos");
					break;
				case -180000000000L :
					alTimeZones.Add("America/New_York");
					alTimeZones.Add("America/Indianapolis");
					alTimeZones.Add("America/Indiana/Marengo");
					alTimeZones.Add("America/Indiana/Knox");
					alTimeZones.Add("America/Indiana/Vevay");
					alTimeZones.Add("America/Louisville");
					alTimeZones.Add("America/Kentucky/Monticello");
					alTimeZones.Add("America/Detroit");
					alTimeZones.Add("America/Montreal");
					alTimeZones.Add("America/Thunder_Bay");
					alTimeZones.Add("America/Nipigon");
					alTimeZones.Add("America/Pangnirtung");
					alTimeZones.Add("America/Iqaluit");
					alTimeZones.Add("America/Nassau");
					alTimeZones.Add("America/Cayman");
					alTimeZones.Add("America/Havana");
					alTimeZones.Add("America/Port-au-Prince");
					alTimeZones.Add("America/Jamaica");
					alTimeZones.Add("America/Panama");
					alTimeZones.Add("America/Grand_Turk");
					alTimeZones.Add("America/Eirunepe");
					alTimeZones.Add("America/Rio_Branco");
					alTimeZones.Add("America/Bogota");
					alTimeZones.Add("America/Guayaquil");
					alTimeZones.Add("America/Lima");
					break;
				case -144000000000L :
					alTimeZones.Add("Antarctica/Palmer");
					alTimeZones.Add("America/Thule");
					alTimeZones.Add("America/Goose_Bay");
					alTimeZones.Add("America/Halifax");
					alTimeZones.Add("America/Glace_Bay");
					alTimeZones.Add("America/Anguilla");
					alTimeZones.Add("America/Antigua");
					alTimeZones.Add("America/Barbados");
					alTimeZones.Add("Atlantic/Bermuda");
					alTimeZones.Add("America/Dominica");
					alTimeZones.Add("America/Santo_Domingo");
					alTimeZones.Add("America/Grenada");
					alTimeZones.Add("America/Guadeloupe");
					alTimeZones.Add("America/Martinique");
					alTimeZones.Add("America/Montserrat");
					alTimeZones.Add("America/Puerto_Rico");
					alTimeZones.Add("America/St_Kitts");
					alTimeZones.Add("America/St_Lucia");
					alTimeZones.Add("America/St_Vincent");
					alTimeZones.Add("America/Tortola");
					alTimeZones.Add("America/St_Thomas");
					alTimeZones.Add("America/Aruba");
					alTimeZones.Add("America/La_Paz");
					alTimeZones.Add("America/Cuiaba");
					alTimeZones.Add("America/Porto_Velho");
					alTimeZones.Add("America/Boa_Vista");
					alTimeZones.Add("America/Manaus");
					alTimeZones.Add("America/Santiago");
					alTimeZones.Add("America/Curacao");
					alTimeZones.Add("Atlantic/Stanley");
					alTimeZones.Add("America/Guyana");
					alTimeZones.Add("America/Asuncion");
					alTimeZones.Add("America/Port_of_Spain");
					alTimeZones.Add("America/Caracas");
					break;
				// -3.5 hours: only America/St_Johns.
				case -126000000000L :
					alTimeZones.Add("America/St_Johns");
					break;
				case -108000000000L :
					alTimeZones.Add("America/Godthab");
					alTimeZones.Add("America/Miquelon");
					alTimeZones.Add("America/Buenos_Aires");
					alTimeZones.Add("America/Cordoba");
					alTimeZones.Add("America/Jujuy");
					alTimeZones.Add("America/Catamarca");
					alTimeZones.Add("America/Mendoza");
					alTimeZones.Add("America/Belem");
					alTimeZones.Add("America/Fortaleza");
					alTimeZones.Add("America/Recife");
					alTimeZones.Add("America/Araguaina");
					alTimeZones.Add("America/Maceio");
					alTimeZones.Add("America/Sao_Paulo");
					alTimeZones.Add("America/Cayenne");
					alTimeZones.Add("America/Paramaribo");
					alTimeZones.Add("America/Montevideo");
					break;
				case -72000000000L :
					alTimeZones.Add("America/Noronha");
					alTimeZones.Add("Atlantic/South_Georgia");
					break;
				case -36000000000L :
					alTimeZones.Add("Atlantic/Cape_Verde");
					alTimeZones.Add("America/Scoresbysund");
					alTimeZones.Add("Atlantic/Azores");
					break;
				// UTC+0. "UTC" is added here although availableTimeZones does not contain it, and
				// GetTimeZoneByTZName resolves it through its default arm to a zone whose ID is
				// "GMT".
				case 0L :
					alTimeZones.Add("Africa/Ouagadougou");
					alTimeZones.Add("Africa/Abidjan");
					alTimeZones.Add("Africa/Banjul");
					alTimeZones.Add("Africa/Accra");
					alTimeZones.Add("Africa/Conakry");
					alTimeZones.Add("Africa/Bissau");
					alTimeZones.Add("Africa/Monrovia");
					alTimeZones.Add("Africa/Bamako");
					alTimeZones.Add("Africa/Timbuktu");
					alTimeZones.Add("Africa/Nouakchott");
					alTimeZones.Add("Africa/Casablanca");
					alTimeZones.Add("Africa/El_Aaiun");
					alTimeZones.Add("Atlantic/St_Helena");
					alTimeZones.Add("Africa/Sao_Tome");
					alTimeZones.Add("Africa/Dakar");
					alTimeZones.Add("Africa/Freetown");
					alTimeZones.Add("Africa/Lome");
					alTimeZones.Add("Europe/London");
					alTimeZones.Add("Europe/Belfast");
					alTimeZones.Add("Europe/Dublin");
					alTimeZones.Add("Atlantic/Faeroe");
					alTimeZones.Add("America/Danmarkshavn");
					alTimeZones.Add("Atlantic/Reykjavik");
					alTimeZones.Add("Europe/Lisbon");
					alTimeZones.Add("Atlantic/Madeira");
					alTimeZones.Add("Atlantic/Canary");
					alTimeZones.Add("UTC");
					break;
				// +1 hour (36000000000 ticks). West African and Central European zones share this
				// list because only the fixed offset is compared.
				case 36000000000L :
					alTimeZones.Add("Africa/Algiers");
					alTimeZones.Add("Africa/Luanda");
					alTimeZones.Add("Africa/Porto-Novo");
					alTimeZones.Add("Africa/Douala");
					alTimeZones.Add("Africa/Bangui");
					alTimeZones.Add("Africa/Ndjamena");
					alTimeZones.Add("Africa/Kinshasa");
					alTimeZones.Add("Africa/Brazzaville");
					alTimeZones.Add("Africa/Malabo");
					alTimeZones.Add("Africa/Libreville");
					alTimeZones.Add("Africa/Windhoek");
					alTimeZones.Add("Africa/Niamey");
					alTimeZones.Add("Africa/Lagos");
					alTimeZones.Add("Africa/Tunis");
					alTimeZones.Add("Europe/Tirane");
					alTimeZones.Add("Europe/Andorra");
					alTimeZones.Add("Europe/Vienna");
					alTimeZones.Add("Europe/Brussels");
					alTimeZones.Add("Europe/Prague");
					alTimeZones.Add("Europe/Copenhagen");
					alTimeZones.Add("Europe/Paris");
					alTimeZones.Add("Europe/Berlin");
					alTimeZones.Add("Europe/Gibraltar");
					alTimeZones.Add("Europe/Budapest");
					alTimeZones.Add("Europe/Rome");
					alTimeZones.Add("Europe/Vaduz");
					alTimeZones.Add("Europe/Luxembourg");
					alTimeZones.Add("Europe/Malta");
					alTimeZones.Add("Europe/Monaco");
					alTimeZones.Add("Europe/Amsterdam");
					alTimeZones.Add("Europe/Oslo");
					alTimeZones.Add("Europe/Warsaw");
					alTimeZones.Add("Europe/Madrid");
					alTimeZones.Add("Africa/Ceuta");
					alTimeZones.Add("Europe/Stockholm");
					alTimeZones.Add("Europe/Zurich");
					alTimeZones.Add("Europe/Belgrade");
					break;
				case 72000000000L :
					alTimeZones.Add("Africa/Gaborone");
					alTimeZones.Add("Africa/Bujumbura");
					alTimeZones.Add("Africa/Lubumbashi");
					alTimeZones.Add("Africa/Cairo");
					alTimeZones.Add("Africa/Maseru");
					alTimeZones.Add("Africa/Tripoli");
					alTimeZones.Add("Africa/Blantyre");
					alTimeZones.Add("Africa/Maputo");
					alTimeZones.Add("Africa/Kigali");
					alTimeZones.Add("Africa/Johannesburg");
					alTimeZones.Add("Africa/Mbabane");
					alTimeZones.Add("Africa/Lusaka");
					alTimeZones.Add("Africa/Harare");
					alTimeZones.Add("Asia/Nicosia");
					alTimeZones.Add("Asia/Jerusalem");
					alTimeZones.Add("Asia/Amman");
					alTimeZones.Add("Asia/Beirut");
					alTimeZones.Add("Asia/Gaza");
					alTimeZones.Add("Asia/Damascus");
					alTimeZones.Add("Europe/Minsk");
					alTimeZones.Add("Europe/Sofia");
					alTimeZones.Add("Europe/Tallinn");
					alTimeZones.Add("Europe/Helsinki");
					alTimeZones.Add("Europe/Athens");
					alTimeZones.Add("Europe/Riga");
					alTimeZones.Add("Europe/Vilnius");
					alTimeZones.Add("Europe/Chisinau");
					alTimeZones.Add("Europe/Bucharest");
					alTimeZones.Add("Europe/Kaliningrad");
					alTimeZones.Add("Europe/Istanbul");
					alTimeZones.Add("Europe/Kiev");
					alTimeZones.Add("Europe/Uzhgorod");
					alTimeZones.Add("Europe/Zaporozhye");
					alTimeZones.Add("Europe/Simferopol");
					break;
				// +3 hours. The list includes Europe/Moscow, whose GetTimeZoneByTZName arm uses
				// the same 108000000000 offset.
				case 108000000000L :
					alTimeZones.Add("Indian/Comoro");
					alTimeZones.Add("Africa/Djibouti");
					alTimeZones.Add("Africa/Asmera");
					alTimeZones.Add("Africa/Addis_Ababa");
					alTimeZones.Add("Africa/Nairobi");
					alTimeZones.Add("Indian/Antananarivo");
					alTimeZones.Add("Indian/Mayotte");
					alTimeZones.Add("Africa/Mogadishu");
					alTimeZones.Add("Africa/Khartoum");
					alTimeZones.Add("Africa/Dar_es_Salaam");
					alTimeZones.Add("Africa/Kampala");
					alTimeZones.Add("Antarctica/Syowa");
					alTimeZones.Add("Asia/Bahrain");
					alTimeZones.Add("Asia/Baghdad");
					alTimeZones.Add("Asia/Kuwait");
					alTimeZones.Add("Asia/Qatar");
					alTimeZones.Add("Asia/Riyadh");
					alTimeZones.Add("Asia/Aden");
					alTimeZones.Add("Europe/Moscow");
					break;
				// +3.5 hours: only Asia/Tehran.
				case 126000000000L :
					alTimeZones.Add("Asia/Tehran");
					break;
				case 144000000000L :
					alTimeZones.Add("Indian/Mauritius");
					alTimeZones.Add("Indian/Reunion");
					alTimeZones.Add("Indian/Mahe");
					alTimeZones.Add("Asia/Yerevan");
					alTimeZones.Add("Asia/Baku");
					alTimeZones.Add("Asia/Tbilisi");
					alTimeZones.Add("Asia/Aqtau");
					alTimeZones.Add("Asia/Oral");
					alTimeZones.Add("Asia/Muscat");
					alTimeZones.Add("Asia/Dubai");
					alTimeZones.Add("Europe/Samara");
					break;
				// +4.5 hours: only Asia/Kabul.
				case 162000000000L :
					alTimeZones.Add("Asia/Kabul");
					break;
				case 180000000000L :
					alTimeZones.Add("Indian/Kerguelen");
					alTimeZones.Add("Asia/Aqtobe");
					alTimeZones.Add("Asia/Bishkek");
					alTimeZones.Add("Indian/Maldives");
					alTimeZones.Add("Asia/Karachi");
					alTimeZones.Add("Asia/Dushanbe");
					alTimeZones.Add("Asia/Ashgabat");
					alTimeZones.Add("Asia/Samarkand");
					alTimeZones.Add("Asia/Tashkent");
					alTimeZones.Add("Asia/Yekaterinburg");
					break;
				// +5.5 hours: only Asia/Calcutta.
				case 198000000000L :
					alTimeZones.Add("Asia/Calcutta");
					break;
				// +5.75 hours: only Asia/Katmandu.
				case 207000000000L :
					alTimeZones.Add("Asia/Katmandu");
					break;
				case 216000000000L :
					alTimeZones.Add("Antarctica/Mawson");
					alTimeZones.Add("Antarctica/Vostok");
					alTimeZones.Add("Asia/Dhaka");
					alTimeZones.Add("Asia/Thimphu");
					alTimeZones.Add("Indian/Chagos");
					alTimeZones.Add("Asia/Almaty");
					alTimeZones.Add("Asia/Qyzylorda");
					alTimeZones.Add("Asia/Colombo");
					alTimeZones.Add("Asia/Omsk");
					alTimeZones.Add("Asia/Novosibirsk");
					break;
				// +6.5 hours.
				case 234000000000L :
					alTimeZones.Add("Asia/Rangoon");
					alTimeZones.Add("Indian/Cocos");
					break;
				case 252000000000L :
					alTimeZones.Add("Antarctica/Davis");
					alTimeZones.Add("Asia/Phnom_Penh");
					alTimeZones.Add("Asia/Jakarta");
					alTimeZones.Add("Asia/Pontianak");
					alTimeZones.Add("Asia/Vientiane");
					alTimeZones.Add("Asia/Hovd");
					alTimeZones.Add("Asia/Bangkok");
					alTimeZones.Add("Asia/Saigon");
					alTimeZones.Add("Indian/Christmas");
					alTimeZones.Add("Asia/Krasnoyarsk");
					break;
				case 288000000000L :
					alTimeZones.Add("Antarctica/Casey");
					alTimeZones.Add("Asia/Brunei");
					alTimeZones.Add("Asia/Harbin");
					alTimeZones.Add("Asia/Shanghai");
					alTimeZones.Add("Asia/Chongqing");
					alTimeZones.Add("Asia/Urumqi");
					alTimeZones.Add("Asia/Kashgar");
					alTimeZones.Add("Asia/Hong_Kong");
					alTimeZones.Add("Asia/Taipei");
					alTimeZones.Add("Asia/Macau");
					alTimeZones.Add("Asia/Makassar");
					alTimeZones.Add("Asia/Kuala_Lumpur");
					alTimeZones.Add("Asia/Kuching");
					alTimeZones.Add("Asia/Ulaanbaatar");
					alTimeZones.Add("Asia/Manila");
					alTimeZones.Add("Asia/Singapore");
					alTimeZones.Add("Australia/Perth");
					alTimeZones.Add("Asia/Irkutsk");
					break;
				case 324000000000L :
					alTimeZones.Add("Asia/Dili");
					alTimeZones.Add("Asia/Jayapura");
					alTimeZones.Add("Asia/Tokyo");
					alTimeZones.Add("Asia/Seoul");
					alTimeZones.Add("Asia/Pyongyang");
					alTimeZones.Add("Asia/Choibalsan");
					alTimeZones.Add("Pacific/Palau");
					alTimeZones.Add("Asia/Yakutsk");
					break;
				// +9.5 hours.
				case 342000000000L :
					alTimeZones.Add("Australia/Darwin");
					alTimeZones.Add("Australia/Adelaide");
					alTimeZones.Add("Australia/Broken_Hill");
					break;
				case 360000000000L :
					alTimeZones.Add("Antarctica/DumontDUrville");
					alTimeZones.Add("Australia/Brisbane");
					alTimeZones.Add("Australia/Lindeman");
					alTimeZones.Add("Australia/Hobart");
					alTimeZones.Add("Australia/Melbourne");
					alTimeZones.Add("Australia/Sydney");
					alTimeZones.Add("Pacific/Guam");
					alTimeZones.Add("Pacific/Saipan");
					alTimeZones.Add("Pacific/Yap");
					alTimeZones.Add("Pacific/Truk");
					alTimeZones.Add("Pacific/Port_Moresby");
					alTimeZones.Add("Asia/Vladivostok");
					alTimeZones.Add("Asia/Sakhalin");
					break;
				// +10.5 hours.
				case 378000000000L :
					alTimeZones.Add("Australia/Lord_Howe");
					break;
				case 396000000000L :
					alTimeZones.Add("Pacific/Ponape");
					alTimeZones.Add("Pacific/Kosrae");
					alTimeZones.Add("Pacific/Noumea");
					alTimeZones.Add("Pacific/Guadalcanal");
					alTimeZones.Add("Pacific/Efate");
					alTimeZones.Add("Asia/Magadan");
					break;
				// +11.5 hours.
				case 414000000000L :
					alTimeZones.Add("Pacific/Norfolk");
					break;
				case 432000000000L :
					alTimeZones.Add("Antarctica/McMurdo");
					alTimeZones.Add("Pacific/Fiji");
					alTimeZones.Add("Pacific/Tarawa");
					alTimeZones.Add("Pacific/Majuro");
					alTimeZones.Add("Pacific/Kwajalein");
					alTimeZones.Add("Pacific/Nauru");
					alTimeZones.Add("Pacific/Auckland");
					alTimeZones.Add("Pacific/Funafuti");
					alTimeZones.Add("Pacific/Wake");
					alTimeZones.Add("Pacific/Wallis");
					alTimeZones.Add("Asia/Kamchatka");
					alTimeZones.Add("Asia/Anadyr");
					break;
				// +12.75 hours.
				case 459000000000L :
					alTimeZones.Add("Pacific/Chatham");
					break;
				// +13 hours.
				case 468000000000L :
					alTimeZones.Add("Pacific/Enderbury");
					alTimeZones.Add("Pacific/Tongatapu");
					break;
				// +14 hours, the largest offset handled; anything beyond it leaves the list empty.
				case 504000000000L :
					alTimeZones.Add("Pacific/Kiritimati");
					break;
			}

			// Copies the ArrayList into a new string array sized to its count. Each call therefore
			// returns a separate array the caller may change, and an unmatched offset returns a
			// zero-length array rather than null.
			sTimeZones = new string[alTimeZones.Count];
			for(i=0;i<alTimeZones.Count;i++)
			{
				sTimeZones[i] = (string) alTimeZones[i];
			}
			return sTimeZones;
		}

		/// <summary>
		/// <p>Gets the corresponding Time Zone object when a time zone name or time zone code is passed.</p>
		/// <p>A numeric time zone code is first converted into its standard TZ name
		/// (based on the Windows version); the Time Zone object is then built from that name.</p>
		/// </summary>
		public static XPTimeZone GetTimeZoneByNameOrCode(string timeZoneName)
		{
			// For a code, "4" passes IsNumeric, Convert.ToInt32 gives 4, and with an OS major
			// version of 5 or more Windows2KTimeZones[4] is "America/Los_Angeles", which becomes a
			// -8 hour zone. "004" also gives 4. A name such as "Europe/Paris" skips conversion. ""
			// passes IsNumeric, so Convert.ToInt32 throws FormatException; a digit string above
			// Int32.MaxValue throws OverflowException; both reach the catch.
			try
			{
				// Always reassigned before it is returned.
				XPTimeZone timeZone = null;
				// Check whether Time Zone got is Numeric 
				if (TimeZoneUtility.DEFAULT_TIME_ZONE != timeZoneName && IsNumeric(timeZoneName))
				{
					// Get the String representation
					timeZoneName = GetTZNameFromTimeZoneCode(Convert.ToInt32(timeZoneName));
				}
				// "-1" reaches this call unchanged and produces null. A code beyond the chosen
				// array's length arrives as "" and produces the GMT default.
				timeZone = GetTimeZoneByTZName(timeZoneName);
				// Returning derived time zone instance
				return timeZone;
			}
			catch(Exception xpe)
			{
				// Exceptions already converted by the helpers are handed to
				// XPException.GetInstance again here.
				throw XPException.GetInstance(xpe);
			}
		}
        
		/// <summary>
		/// <p>Gets the Daylight rule for the given rule name from the Daylight Rules
		/// internally maintained here; returns null for an unknown rule name.</p>
		/// </summary>
		public static DaylightRule GetDaylightRule(string ruleName)
		{
			// Each call builds fresh DayRule and DaylightRule objects, so callers never share a
			// rule instance. Several labels pass identical arguments and so build equal-valued
			// rules: "US", "Canada", "Halifax", "Mont", "Winn", "Edm", "Vanc", "NT_YK", "Mexico",
			// "Bahamas" and "Thule" form one such group. Editing one label's arm changes only that
			// label.
			DaylightRule daylightRule;
			DayRule startDayRule, endDayRule;
			try
			{
				// Both DayRule objects are created before the switch, so the default arm leaves
				// them unused and simply returns null.
				startDayRule = new DayRule();
				endDayRule = new DayRule();
				// An ordinal, case-sensitive match on the label: "eu" returns null while "EU"
				// returns a rule. A null ruleName also falls to the default arm.
				switch (ruleName) 
				{
					// "Egypt" and "Chile" are the only labels whose third and seventh arguments
					// differ. Here they are 0 and 828000000000; in every other label they are
					// equal.
					case "Egypt": startDayRule.InitializeLastWeekDay(6); endDayRule.InitializeLastWeekDay(5); daylightRule = new DaylightRule(36000000000L, 4, startDayRule, 0L, 9, endDayRule, 828000000000L, "", "S"); break;
					case "Namibia": startDayRule.InitializeWeekDayGTE(1, 1); endDayRule.InitializeWeekDayGTE(1, 1); daylightRule = new DaylightRule(36000000000L, 9, startDayRule, 72000000000L, 4, endDayRule, 72000000000L, "", "S"); break;
					// "RussAQ", "RussiaAsia", "Russia" and "C-Eur" pass identical arguments, with
					// 72000000000 in both long positions, and so build equal-valued rules.
					case "RussAQ": startDayRule.InitializeLastWeekDay(1); endDayRule.InitializeLastWeekDay(1); daylightRule = new DaylightRule(36000000000L, 3, startDayRule, 72000000000L, 10, endDayRule, 72000000000L, "", "S"); break;
					// "ChileAQ" and "Chile" share their DayRule setup and the 10 and 3 arguments.
					// They differ in the long values: 0 and 0 here, 144000000000 and 108000000000
					// for "Chile".
					case "ChileAQ": startDayRule.InitializeWeekDayGTE(1, 9); endDayRule.InitializeWeekDayGTE(1, 9); daylightRule = new DaylightRule(36000000000L, 10, startDayRule, 0L, 3, endDayRule, 0L, "", "S"); break;
					// "NZAQ" and "NZ" pass identical arguments. "Chatham" differs from them only
					// by 99000000000 in place of 72000000000.
					case "NZAQ": startDayRule.InitializeWeekDayGTE(1, 1); endDayRule.InitializeWeekDayGTE(1, 15); daylightRule = new DaylightRule(36000000000L, 10, startDayRule, 72000000000L, 3, endDayRule, 72000000000L, "S", "D"); break;
					// "EUAsia", "Azer", "EU" and "W-Eur" pass identical arguments, with
					// 36000000000 in both long positions.
					case "EUAsia": startDayRule.InitializeLastWeekDay(1); endDayRule.InitializeLastWeekDay(1); daylightRule = new DaylightRule(36000000000L, 3, startDayRule, 36000000000L, 10, endDayRule, 36000000000L, "", "S"); break;
					// "E-EurAsia", "Lebanon" and "E-Eur" pass identical arguments, with 0 in both
					// long positions.
					case "E-EurAsia": startDayRule.InitializeLastWeekDay(1); endDayRule.InitializeLastWeekDay(1); daylightRule = new DaylightRule(36000000000L, 3, startDayRule, 0L, 10, endDayRule, 0L, "", "S"); break;
					case "RussiaAsia": startDayRule.InitializeLastWeekDay(1); endDayRule.InitializeLastWeekDay(1); daylightRule = new DaylightRule(36000000000L, 3, startDayRule, 72000000000L, 10, endDayRule, 72000000000L, "", "S"); break;
					case "Azer": startDayRule.InitializeLastWeekDay(1); endDayRule.InitializeLastWeekDay(1); daylightRule = new DaylightRule(36000000000L, 3, startDayRule, 36000000000L, 10, endDayRule, 36000000000L, "", "S"); break;
					// "Iran", "Iraq", "Zion" and "Syria" set up both DayRules with InitializeDate
					// rather than a weekday initializer. "Pakistan" mixes a weekday start with a
					// date end.
					case "Iran": startDayRule.InitializeDate(21); endDayRule.InitializeDate(23); daylightRule = new DaylightRule(36000000000L, 3, startDayRule, 0L, 9, endDayRule, 0L, "", "S"); break;
					// "Iraq" and "Syria" share InitializeDate(1) on both sides and the 4 and 10
					// arguments. "Iraq" passes 108000000000 and "S"/"D" where "Syria" passes 0 and
					// ""/"S".
					case "Iraq": startDayRule.InitializeDate(1); endDayRule.InitializeDate(1); daylightRule = new DaylightRule(36000000000L, 4, startDayRule, 108000000000L, 10, endDayRule, 108000000000L, "S", "D"); break;
					case "Zion": startDayRule.InitializeDate(29); endDayRule.InitializeDate(7); daylightRule = new DaylightRule(36000000000L, 3, startDayRule, 36000000000L, 10, endDayRule, 36000000000L, "S", "D"); break;
					case "Jordan": startDayRule.InitializeLastWeekDay(5); endDayRule.InitializeLastWeekDay(5); daylightRule = new DaylightRule(36000000000L, 3, startDayRule, 0L, 9, endDayRule, 0L, "", "S"); break;
					// "Kirgiz" follows the "RussiaAsia" pattern except that its two long values
					// are 90000000000.
					case "Kirgiz": startDayRule.InitializeLastWeekDay(1); endDayRule.InitializeLastWeekDay(1); daylightRule = new DaylightRule(36000000000L, 3, startDayRule, 90000000000L, 10, endDayRule, 90000000000L, "", "S"); break;
					case "Lebanon": startDayRule.InitializeLastWeekDay(1); endDayRule.InitializeLastWeekDay(1); daylightRule = new DaylightRule(36000000000L, 3, startDayRule, 0L, 10, endDayRule, 0L, "", "S"); break;
					case "Pakistan": startDayRule.InitializeWeekDayGTE(1, 2); endDayRule.InitializeDate(15); daylightRule = new DaylightRule(36000000000L, 4, startDayRule, 0L, 10, endDayRule, 0L, "", "S"); break;
					case "Palestine": startDayRule.InitializeWeekDayGTE(6, 15); endDayRule.InitializeWeekDayGTE(6, 15); daylightRule = new DaylightRule(36000000000L, 4, startDayRule, 0L, 10, endDayRule, 0L, "", "S"); break;
					case "Syria": startDayRule.InitializeDate(1); endDayRule.InitializeDate(1); daylightRule = new DaylightRule(36000000000L, 4, startDayRule, 0L, 10, endDayRule, 0L, "", "S"); break;
					// "AS", "AT", "AV", "AN" and "LH" end with two empty strings. "AS", "AV" and
					// "AN" are identical; "AT" differs by starting with InitializeWeekDayGTE(1,
					// 1).
					case "AS": startDayRule.InitializeLastWeekDay(1); endDayRule.InitializeLastWeekDay(1); daylightRule = new DaylightRule(36000000000L, 10, startDayRule, 72000000000L, 3, endDayRule, 72000000000L, "", ""); break;
					case "AT": startDayRule.InitializeWeekDayGTE(1, 1); endDayRule.InitializeLastWeekDay(1); daylightRule = new DaylightRule(36000000000L, 10, startDayRule, 72000000000L, 3, endDayRule, 72000000000L, "", ""); break;
					case "AV": startDayRule.InitializeLastWeekDay(1); endDayRule.InitializeLastWeekDay(1); daylightRule = new DaylightRule(36000000000L, 10, startDayRule, 72000000000L, 3, endDayRule, 72000000000L, "", ""); break;
					case "AN": startDayRule.InitializeLastWeekDay(1); endDayRule.InitializeLastWeekDay(1); daylightRule = new DaylightRule(36000000000L, 10, startDayRule, 72000000000L, 3, endDayRule, 72000000000L, "", ""); break;
					// "LH" passes 18000000000 as its first argument, half of the 36000000000 that
					// every other label passes.
					case "LH": startDayRule.InitializeLastWeekDay(1); endDayRule.InitializeLastWeekDay(1); daylightRule = new DaylightRule(18000000000L, 10, startDayRule, 72000000000L, 3, endDayRule, 72000000000L, "", ""); break;
					case "NZ": startDayRule.InitializeWeekDayGTE(1, 1); endDayRule.InitializeWeekDayGTE(1, 15); daylightRule = new DaylightRule(36000000000L, 10, startDayRule, 72000000000L, 3, endDayRule, 72000000000L, "S", "D"); break;
					case "Chatham": startDayRule.InitializeWeekDayGTE(1, 1); endDayRule.InitializeWeekDayGTE(1, 15); daylightRule = new DaylightRule(36000000000L, 10, startDayRule, 99000000000L, 3, endDayRule, 99000000000L, "S", "D"); break;
					// "Tonga" is the only label with 11 and 1 as its small numeric arguments.
					case "Tonga": startDayRule.InitializeWeekDayGTE(1, 1); endDayRule.InitializeLastWeekDay(1); daylightRule = new DaylightRule(36000000000L, 11, startDayRule, 72000000000L, 1, endDayRule, 72000000000L, "", "S"); break;
					case "EU": startDayRule.InitializeLastWeekDay(1); endDayRule.InitializeLastWeekDay(1); daylightRule = new DaylightRule(36000000000L, 3, startDayRule, 36000000000L, 10, endDayRule, 36000000000L, "", "S"); break;
					case "W-Eur": startDayRule.InitializeLastWeekDay(1); endDayRule.InitializeLastWeekDay(1); daylightRule = new DaylightRule(36000000000L, 3, startDayRule, 36000000000L, 10, endDayRule, 36000000000L, "", "S"); break;
					case "C-Eur": startDayRule.InitializeLastWeekDay(1); endDayRule.InitializeLastWeekDay(1); daylightRule = new DaylightRule(36000000000L, 3, startDayRule, 72000000000L, 10, endDayRule, 72000000000L, "", "S"); break;
					case "E-Eur": startDayRule.InitializeLastWeekDay(1); endDayRule.InitializeLastWeekDay(1); daylightRule = new DaylightRule(36000000000L, 3, startDayRule, 0L, 10, endDayRule, 0L, "", "S"); break;
					case "Russia": startDayRule.InitializeLastWeekDay(1); endDayRule.InitializeLastWeekDay(1); daylightRule = new DaylightRule(36000000000L, 3, startDayRule, 72000000000L, 10, endDayRule, 72000000000L, "", "S"); break;
					case "Thule": startDayRule.InitializeWeekDayGTE(1, 1); endDayRule.InitializeLastWeekDay(1); daylightRule = new DaylightRule(36000000000L, 4, startDayRule, 72000000000L, 10, endDayRule, 72000000000L, "S", "D"); break;
					case "US": startDayRule.InitializeWeekDayGTE(1, 1); endDayRule.InitializeLastWeekDay(1); daylightRule = new DaylightRule(36000000000L, 4, startDayRule, 72000000000L, 10, endDayRule, 72000000000L, "S", "D"); break;
					case "Canada": startDayRule.InitializeWeekDayGTE(1, 1); endDayRule.InitializeLastWeekDay(1); daylightRule = new DaylightRule(36000000000L, 4, startDayRule, 72000000000L, 10, endDayRule, 72000000000L, "S", "D"); break;
					// "StJohns" matches "US" except for 600000000 in both long positions.
					case "StJohns": startDayRule.InitializeWeekDayGTE(1, 1); endDayRule.InitializeLastWeekDay(1); daylightRule = new DaylightRule(36000000000L, 4, startDayRule, 600000000L, 10, endDayRule, 600000000L, "S", "D"); break;
					case "Halifax": startDayRule.InitializeWeekDayGTE(1, 1); endDayRule.InitializeLastWeekDay(1); daylightRule = new DaylightRule(36000000000L, 4, startDayRule, 72000000000L, 10, endDayRule, 72000000000L, "S", "D"); break;
					case "Mont": startDayRule.InitializeWeekDayGTE(1, 1); endDayRule.InitializeLastWeekDay(1); daylightRule = new DaylightRule(36000000000L, 4, startDayRule, 72000000000L, 10, endDayRule, 72000000000L, "S", "D"); break;
					case "Winn": startDayRule.InitializeWeekDayGTE(1, 1); endDayRule.InitializeLastWeekDay(1); daylightRule = new DaylightRule(36000000000L, 4, startDayRule, 72000000000L, 10, endDayRule, 72000000000L, "S", "D"); break;
					case "Edm": startDayRule.InitializeWeekDayGTE(1, 1); endDayRule.InitializeLastWeekDay(1); daylightRule = new DaylightRule(36000000000L, 4, startDayRule, 72000000000L, 10, endDayRule, 72000000000L, "S", "D"); break;
					case "Vanc": startDayRule.InitializeWeekDayGTE(1, 1); endDayRule.InitializeLastWeekDay(1); daylightRule = new DaylightRule(36000000000L, 4, startDayRule, 72000000000L, 10, endDayRule, 72000000000L, "S", "D"); break;
					case "NT_YK": startDayRule.InitializeWeekDayGTE(1, 1); endDayRule.InitializeLastWeekDay(1); daylightRule = new DaylightRule(36000000000L, 4, startDayRule, 72000000000L, 10, endDayRule, 72000000000L, "S", "D"); break;
					case "Mexico": startDayRule.InitializeWeekDayGTE(1, 1); endDayRule.InitializeLastWeekDay(1); daylightRule = new DaylightRule(36000000000L, 4, startDayRule, 72000000000L, 10, endDayRule, 72000000000L, "S", "D"); break;
					case "Bahamas": startDayRule.InitializeWeekDayGTE(1, 1); endDayRule.InitializeLastWeekDay(1); daylightRule = new DaylightRule(36000000000L, 4, startDayRule, 72000000000L, 10, endDayRule, 72000000000L, "S", "D"); break;
					// "Cuba" and "TC" match "US" except for 0 in both long positions.
					case "Cuba": startDayRule.InitializeWeekDayGTE(1, 1); endDayRule.InitializeLastWeekDay(1); daylightRule = new DaylightRule(36000000000L, 4, startDayRule, 0L, 10, endDayRule, 0L, "S", "D"); break;
					case "TC": startDayRule.InitializeWeekDayGTE(1, 1); endDayRule.InitializeLastWeekDay(1); daylightRule = new DaylightRule(36000000000L, 4, startDayRule, 0L, 10, endDayRule, 0L, "S", "D"); break;
					// "Brazil" is the only label whose second small numeric argument is 2. Its
					// DayRules use InitializeWeekDayGTE with 8 and 15.
					case "Brazil": startDayRule.InitializeWeekDayGTE(1, 8); endDayRule.InitializeWeekDayGTE(1, 15); daylightRule = new DaylightRule(36000000000L, 10, startDayRule, 0L, 2, endDayRule, 0L, "", "S"); break;
					case "Chile": startDayRule.InitializeWeekDayGTE(1, 9); endDayRule.InitializeWeekDayGTE(1, 9); daylightRule = new DaylightRule(36000000000L, 10, startDayRule, 144000000000L, 3, endDayRule, 108000000000L, "", "S"); break;
					// "Falk", "Para" and "Namibia" all pass 9 and 4. "Falk" and "Namibia" differ
					// only in the end DayRule (15 versus 1), and "Para" passes 0 for both long
					// values.
					case "Falk": startDayRule.InitializeWeekDayGTE(1, 1); endDayRule.InitializeWeekDayGTE(1, 15); daylightRule = new DaylightRule(36000000000L, 9, startDayRule, 72000000000L, 4, endDayRule, 72000000000L, "", "S"); break;
					case "Para": startDayRule.InitializeWeekDayGTE(1, 1); endDayRule.InitializeWeekDayGTE(1, 1); daylightRule = new DaylightRule(36000000000L, 9, startDayRule, 0L, 4, endDayRule, 0L, "", "S"); break;
					// Any other label returns null. This includes name strings given to XPTimeZone
					// in GetTimeZoneByTZName that have no arm here, such as "PRC", "Aus", "Ghana"
					// and "". Callers must therefore handle a null rule.
					default: daylightRule = null; break;
				}

			} 
			catch (Exception xpe) 
			{
				// A failing DayRule initializer or DaylightRule constructor is rethrown as
				// whatever XPException.GetInstance returns.
				throw XPException.GetInstance(xpe);
			}
			return daylightRule;
		}

		/// <summary>
		/// <P>Determines whether the given string is numeric or not</P>
		/// </summary>
		public static bool IsNumeric(string str)
		{
			// Scans the characters one by one and returns false at the first one outside '0' to
			// '9'. Only ASCII digits count, so "-5", "+5", " 5", "5.0" and digits from other
			// scripts all give false. An empty string gives true because the loop never runs. A
			// null string throws NullReferenceException on Length, which the catch converts. No
			// length limit applies, so "99999999999" counts as numeric even though it does not fit
			// in an int.
			try
			{
				int str_len;         // length of str
				int i, j;            // loop counters

				str_len =  str.Length;

				for ( i = 0; i < str_len; i++ )
				{
					// Substring(i, 1)[0] is the same char as str[i]. Casting it to int gives its
					// UTF-16 code unit, for example 0x35 for '5'.
					j = (int) str.Substring(i, 1)[0];
					// 0x30 and 0x39 are the code units of '0' and '9'.
					if ( j < 0x30 || j > 0x39 )
						return false;
				}
				// Reached both for "" and for all-digit strings.
				return true;
			}
			catch(Exception xpe)
			{
				throw XPException.GetInstance(xpe);
			}
		}

		/// <summary>
		/// <p>Converts milliseconds value into Ticks</p>
		/// </summary>
		public static long MilliSecondsToTicks(long milliSeconds)
		{
			// One millisecond is 10,000 ticks of 100 nanoseconds. For example, 3,600,000 ms (one
			// hour) becomes 36,000,000,000, the +1 hour value used in the tables. In the default
			// unchecked context, values beyond about 922 trillion ms wrap instead of throwing, so
			// the catch is not reached.
			try
			{
				return milliSeconds * 10000;
			}
			catch(Exception xpe)
			{
				throw XPException.GetInstance(xpe);
			}
		}

		/// <summary>
		/// <p>Converts Ticks into milliseconds value</p>
		/// </summary>
		public static long TicksToMilliSeconds(long ticks)
		{
			// Integer division truncates toward zero: 15,999 ticks give 1 ms and -15,999 give -1
			// ms, while 36,000,000,000 gives 3,600,000. Dividing by the constant 10000 cannot
			// throw, so the catch is not reached.
			try
			{
				return ticks/10000;
			}
			catch(Exception xpe)
			{
				throw XPException.GetInstance(xpe);
			}
		}
	}
}
