/*
 * A menu entry: its MenuItemType id, title and icon.
 */
namespace RENROLIN.Models
{
    public class HomeMenuItem
    {
        public MenuItemType Id { get; set; }

        public string Title { get; set; }

        public string Icon { get; set; }
    }
}
