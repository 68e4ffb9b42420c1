/*
 * Subclasses the Xamarin.Forms ListView without adding any behaviour; its constructor is empty.
 */
using Xamarin.Forms;

namespace RENROLIN.Utils
{
    public class MyListView : ListView
    {
        public MyListView()
        {
        }
    }
}
