/*
 * Loads the XAML and builds each row of its list through MatchCellTemplate.
 */
using Xamarin.Forms;

namespace RENROLIN.Views
{
	public partial class Match
	{
		public Match()
		{
			InitializeComponent();
			list.ItemTemplate = new DataTemplate(new MatchCellTemplate().LoadDataTemplate);
		}
	}
}
