/*
 * Holds the app's shared string settings as public static fields: a server host and URL schemes,
 * request path pieces, an XML file name, and data key names. They also hold delimiter pairs, a
 * GUID-format string and one integer delay. No field is const or readonly, so any code can
 * reassign a value at run time and every later reader sees the new one.
 */
using System;

namespace RENROLIN.Utils
{
    /// <summary>
    /// The class has no instance members, and creating an instance gives nothing beyond access to
    /// the static fields.
    /// </summary>
    public class Constant
    {
        /// <summary>
        /// Only the host is stored here, with no scheme or path; the scheme is kept separately in
        /// KEY_HTTP and KEY_HTTP_IMAGE.
        /// </summary>
        public static String KEY_HTTP_SERVER = "203.0.113.10";
        public static String KEY_HTTP = "https://";
        /// <summary>
        /// This is a different scheme from KEY_HTTP, plain http rather than https, so image
        /// addresses and other addresses built from these fields can differ in scheme.
        /// </summary>
        public static String KEY_HTTP_IMAGE = "http://";
        public static String KEY_SERVICES = "services";
        public static String KEY_USER = "renrolin";
        /// <summary>
        /// The trailing "?" lets query parameters be appended straight after this value without
        /// adding a separator.
        /// </summary>
        public static String KEY_HTTP_MOBUBIQXML = "MobUbiq/XmlQuery.aspx?";
        public static String KEY_PLAYER = "Players";
        public static String KEY_INI_FILE = "renrolin_nordatia.xml";
        public static String KEY_FIRST_NAME = "FirstName";
        public static String KEY_SURNAME = "Surname";
        public static String KEY_PHOTO = "Photo";
        public static String KEY_GENDER = "Gender";
        public static String KEY_HOME_PAGE = "HomePage";
        public static String KEY_OOP_PAGE = "OopPage";
        public static String KEY_RESULT_PAGE = "ResultPage";
        public static String KEY_STAT_PAGE = "StatPage";
        public static String KEY_DRAW_PAGE = "DrawPage";
        public static String KEY_INFORMATION_PAGE = "InformationPage";
        public static String KEY_TICKET_PAGE = "TicketPage";
        public static String KEY_NEWSLETTER_PAGE = "NewsLetterDrawPage";
        /// <summary>
        /// Static field initializers run in textual order, so KEY_PLAYER already holds "Players"
        /// when this copy is taken. Reassigning KEY_PLAYER later does not change this field.
        /// </summary>
        public static String KEY_PLAYER_PAGE = KEY_PLAYER;
        public static String KEY_SPONSOR_PAGE = "Sponsor";
        public static String KEY_SOCIAL_NETWORK_PAGE = "SocialNetwork";
        /// <summary>
        /// KEY_DESCRIPTION further down holds the same "Description" value, so a change to one does
        /// not carry over to the other.
        /// </summary>
        public static String KEY_DESC = "Description";
        public static String KEY_LOGO = "Logo";
        public static String KEY_URL = "Url";
        public static String KEY_CALENDAR = "Calendar";
        public static String KEY_Event = "Event";
        public static String KEY_DAYTEXT = "DayText";
        public static String KEY_CALDATE = "CalDate";
        public static String KEY_DAYNO = "DayNo";
        //Match use both MatchStats and MatchFormatted
        public static String KEY_MATCH_FORMATTED = "MatchFormated";
        public static String KEY_TEAM1 = "Team1";
        public static String KEY_TEAM2 = "Team2";
        public static String KEY_SN1 = "Sn1";
        public static String KEY_SN2 = "Sn2";
        public static String KEY_FN1 = "Fn1";
        public static String KEY_FN2 = "Fn2";
        /// <summary>
        /// KEY_Team1D and KEY_Team2D below duplicate these two values under differently cased
        /// names.
        /// </summary>
        public static String KEY_TEAM1D = "Team1D";
        public static String KEY_TEAM2D = "Team2D";
        public static String KEY_SET1_A = "Set1_A";
        public static String KEY_SET1_B = "Set1_B";
        public static String KEY_PT_A = "ptA";
        public static String KEY_PT_B = "ptB";
        public static String KEY_SET2_A = "Set2_A";
        public static String KEY_SET2_B = "Set2_B";
        public static String KEY_SET3_A = "Set3_A";
        public static String KEY_SET3_B = "Set3_B";
        public static String KEY_MATCH_STATE = "MatchState";
        public static String KEY_MATCH_SEQUENCE = "MatchSequence";
        public static String KEY_ISDOUBLE = "IsDouble";
        public static String KEY_WINNER = "Winner";
        public static String KEY_SERVER = "Server";
        public static String KEY_CURRENTSET = "CurrentSet";
        //Calendar use both MatchFormatted
        public static String KEY_CAL_DATE = "CalDate";
        public static String KEY_STARTTIME = "StartTime";
        //Player
        public static String KEY_MATCH_CODE = "mc";
        public static String KEY_P1 = "PlayerIdA";
        public static String KEY_P2 = "PlayerIdB";
        public static String KEY_PID = "PlayerId";
        public static String KEY_COUNTRY = "Country";
        //Parameter
        public static String KEY_PARAMETER = "Parameter";
        public static String KEY_COURT = "CourtInfo";
        public static String KEY_MATCH_STATS = "MatchStats";
        public static String KEY_CODE = "Code";
        public static String KEY_PARAM1 = "Param1";
        public static String KEY_PARAM2 = "Param2";
        public static String KEY_DESCRIPTION = "Description";
        public static string KEY_Team1D = "Team1D";
        public static string KEY_Team2D = "Team2D";
        public static String KEY_QUIZ = "Quiz";
        /// <summary>
        /// The opening and closing delimiters come in pairs here and below: round brackets for
        /// country and square brackets for seed.
        /// </summary>
        public static String START_COUNTRY = "(";
        public static String END_COUNTRY = ")";
        public static String START_SEED = "[";
        public static String END_SEED = "]";
        public static String KEY_BYE = "00000000-0000-0000-0000-000000000000";
        public static int QUESTION_DELAY = 2000;
    }
}
