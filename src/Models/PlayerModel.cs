/*
 * Turns a player XML element into a flat record. Identity and photo come from the element's own
 * attributes, while doubles, order, rank and seed come from its Event and Event/Entries children.
 * GroupedPlayersModel gathers players under a heading, and PlayerTable copies part of a built
 * player into a subclass instance.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Xml;
using RENROLIN.Utils;

namespace RENROLIN.Models
{
    /// <summary>
    /// An observable list of players carrying a LongName heading.
    /// </summary>
    public class GroupedPlayersModel : ObservableCollection<PlayerModel>
    {
        public string LongName { get; set; }
    }

    public class PlayerModel
    {

        public string Surname { get; set; }

        public string Firstname { get; set; }

        public DateTime Birthday { get; set; }

        public string Country { get; set; }

        public string CountryFlag { get; set; }

        public string Gender { get; set; }

        public string Status { get; set; }

        public string Photo { get; set; }

        public string FullPhoto { get; set; }

        public string EventCode { get; set; }

        public int OrderNumber { get; set; }

        public string Rank { get; set; }

        public string Url { get; set; }

        public string Seed { get; set; }

        public string ExternalId { get; set; }

        public string PlayerId { get; set; }

        public string DisplayName { get; set; }

        public string Age { get; set; }

        public Boolean IsDouble { get; set; }

        public PlayerModel(){

        }

        /// <summary>
        /// A null element leaves every property at its default. Otherwise the Event and
        /// Event/Entries children must exist, since their attributes are read without null checks.
        /// </summary>
        public PlayerModel(XmlNode item)
        {
            if (item != null)
            {
                XmlNode nodeEvent = item.SelectSingleNode("Event");
                XmlNode nodeEntries = item.SelectSingleNode("Event/Entries");
                var culture = new CultureInfo("en-US");
                DateTime birthDay = new DateTime();
                if (item.Attributes["Birthday"] != null)
                {
                    // Birthday must match MM/dd/yy under en-US; an absent or unparsable value
                    // leaves DateTime's default.
                    DateTime.TryParseExact(item.Attributes["Birthday"].Value,"MM/dd/yy", culture, DateTimeStyles.None, out birthDay);
                } 
                Surname = MyUtils.CheckNull(item.Attributes[Constant.KEY_SURNAME]);
                Firstname = MyUtils.CheckNull(item.Attributes[Constant.KEY_FIRST_NAME]);
                Gender = MyUtils.CheckNull(item.Attributes[Constant.KEY_GENDER]);
                Photo = MyUtils.CheckNull(item.Attributes[Constant.KEY_PHOTO]);
                // FullPhoto falls back to Photo when its own attribute is empty.
                FullPhoto = MyUtils.CheckNull(item.Attributes["FullPhoto"]).Length > 0 ? MyUtils.CheckNull(item.Attributes["FullPhoto"]) : MyUtils.CheckNull(item.Attributes[Constant.KEY_PHOTO]);
                PlayerId = MyUtils.CheckNull(item.Attributes[Constant.KEY_PID]);
                // Country and CountryFlag receive the same text.
                Country = CountryFlag = MyUtils.CheckNull(item.Attributes[Constant.KEY_COUNTRY]);
                Url = MyUtils.CheckNull(item.Attributes["Url"]);
                // Only the exact text "True" sets IsDouble.
                IsDouble = MyUtils.CheckNull(nodeEvent.Attributes["IsDouble"]).Equals("True") ? true : false;
                // A rank of 4999 is stored as empty text.
                Rank = MyUtils.CheckNull(nodeEntries.Attributes["Rank"]).Equals("4999") ? "" : MyUtils.CheckNull(nodeEntries.Attributes["Rank"]);
                Seed = MyUtils.FormatSeed(MyUtils.CheckNull(nodeEntries.Attributes["Seed"]));
                EventCode = MyUtils.CheckNull(nodeEvent.Attributes["EventCode"]);

                int.TryParse(MyUtils.CheckNull(nodeEvent.Attributes["OrderNumber"]), out var orderNumber);
                OrderNumber = orderNumber;
                Birthday = birthDay;
                // The surname comes first, separated from the first name by one space.
                DisplayName = Surname + " " + Firstname;
            }
        }
    }

    public class PlayerTable : PlayerModel
    {
        /// <summary>
        /// Copies identity, photo, country, birthday, rank, seed, display name and URL, and sets
        /// Age to empty. Gender, Status, FullPhoto, ExternalId and IsDouble are not copied and keep
        /// their defaults.
        /// </summary>
        public PlayerTable(PlayerModel playerModel)
        {
            PlayerId = playerModel.PlayerId;
            OrderNumber = playerModel.OrderNumber;
            EventCode = playerModel.EventCode;
            Surname = playerModel.Surname;
            Firstname = playerModel.Firstname;
            Photo = playerModel.Photo;
            Country = CountryFlag = playerModel.Country;
            Birthday = playerModel.Birthday;
            Rank = playerModel.Rank;
            Seed = playerModel.Seed;
            DisplayName = playerModel.DisplayName;
            Url = playerModel.Url;
            Age ="";
        }
    }

}
