/*
 * An observable list of matches that also carries a long name for the group.
 */
using System.Collections.ObjectModel;

namespace RENROLIN.Models
{
    public class GroupedMatchModel : ObservableCollection<MatchModel>
    {
        public string LongName { get; set; }
    }
}
