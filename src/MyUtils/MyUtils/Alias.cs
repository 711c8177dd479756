/*
 * Gathers one-character string codes, named after game data and client-server actions, plus a
 * separate terminator string. Apart from the terminator, the codes climb through consecutive ASCII
 * characters from "0" to "j", so each code is a distinct single printable character. Being const,
 * every value is copied into calling code at compile time, so changing one takes effect only where
 * callers are rebuilt.
 */
using System;

namespace MyUtils
{
    public struct Alias
    {
        /// <summary>
        /// The terminator lies below the printable range the other codes use, so it can never equal
        /// any of them.
        /// </summary>
        public const String MessageEnd = "\u0012"; // устройство управления 2 (DC2)
        /// <summary>
        /// Codes start at "0" and step one ASCII character at a time, so "9" is followed by ":" and
        /// ";" rather than by "10".
        /// </summary>
        public const String Statistic = "0";
        public const String Inventory = "1";
        public const String Location = "2";
        public const String Stats = "3";
        public const String Skills = "4";
        public const String Gold = "5";
        public const String Exp = "6";
        public const String Uid = "7";
        public const String HPSP = "8";
        public const String Doll = "9";

        public const String Ping = ":";
        public const String Logout = ";";

        public const String Shop = "<";
        public const String SellF = "=";
        public const String GetShop = ">";

        public const String ChatMsg = "?";
        public const String Registration = "@";
        public const String Login = "A";
        public const String Status = "B";
        public const String Equipped = "C";
        public const String TurnTimer = "D";

        public const String MLobby = "E";
        public const String LocationStart = "F";
        public const String LocationPlayersInfo = "G";
        public const String LocationPlayerText = "H";
        public const String LocationPlayerNumbers = "I";
        public const String LocationPlayerEquipment = "J";
        public const String LocationAttackType = "K";
        public const String CreateChar = "L";
        public const String Name = "M";
        public const String Constitution = "N";
        public const String ServerStatistic = "O";
        public const String Login0 = "P";
        public const String DamageToLimbs = "Q";
        public const String SetupChar = "R";
        public const String Ladder = "S";
        public const String LadderElo = "T";
        public const String LadderExp = "U";
        public const String LadderExp2 = "V";
        public const String ChatMsgAll = "W";

        public const string SystemMessage = "X";
        public const string SystemMessagePayload = "Y";
        public const string ItemObtined = "Z";

        public const string Buy = "[";
        /// <summary>
        /// The sequence jumps over backslash and "]" after "[", so neither character is used as a
        /// code here.
        /// </summary>
        public const string GoToRoom = "^";
        public const string WordSides = "_";
        public const string HitChance = "`";

        public const string Perks = "a";
        public const string Portals = "b";
        public const string ShopExp = "c";

        public const string GameMode = "d";
        public const string PortalLvl = "e";

        public const string SpecialSaveDebug = "f";

        public const string Days = "g";

        public const string OnServer = "h";

        public const string ChaosLeaderboard = "i";

        /// <summary>
        /// With "j" the codes reach their highest character; the next unused one in sequence is
        /// "k".
        /// </summary>
        public const string NormalLeaderboard = "j";

    }
}
