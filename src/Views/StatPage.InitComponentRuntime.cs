/*
 * Builds a page's visual tree from its XAML markup at runtime and then binds named elements of
 * that tree to the page's fields, so later code can reach them directly. Loading must happen
 * first, since every lookup searches the name scope that the load fills. The page uses a busy
 * indicator, two player images, match views and paired labels whose numbers 1 and 2 mark the two
 * players.
 */
namespace RENROLIN.Views {
    using Forms9Patch;
    using global::Xamarin.Forms;
    using System.Xml.Serialization;
    using RENROLIN;
    
    
    public partial class StatPage : global::Xamarin.Forms.ContentPage {
        
        /// <summary>
        /// GetCurrentMethod here runs inside the static initializer, whose declaring type is
        /// StatPage, so TAG holds "StatPage" and follows the class if it is renamed.
        /// </summary>
        private static readonly string TAG = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name;

        private void __InitComponentRuntime() {
            // Parses the XAML linked to StatPage onto this instance, creating the child views and
            // registering each x:Name in the page's name scope.
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(StatPage));
            // Each string must match an x:Name in the markup exactly, since renaming it on one
            // side only breaks the lookup for that field.
            BusyIndicator = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ActivityIndicator>(this, "BusyIndicator");
            img_player_1 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "img_player_1");
            img_player_2 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "img_player_2");
            // OneMatch and MatchNoSort are custom views from the app's own namespace, found the
            // same way as the built-in Xamarin.Forms controls.
            cv_oneMatch = global::Xamarin.Forms.NameScopeExtensions.FindByName<OneMatch>(this, "cv_oneMatch");
            txt_S = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "txt_S");
            txt_S1 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "txt_S1");
            txt_S2 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "txt_S2");
            txt_S3 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "txt_S3");
            txt_MT = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "txt_MT");
            txt_stat_name_1 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "txt_stat_name_1");
            txt_stat_name_2 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "txt_stat_name_2");
            txt_ace1 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "txt_ace1");
            txt_ace2 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "txt_ace2");
            txt_df1 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "txt_df1");
            txt_df2 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "txt_df2");
            txt_fs1001 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "txt_fs1001");
            txt_fs1002 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "txt_fs1002");
            txt_ss1001 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "txt_ss1001");
            txt_ss1002 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "txt_ss1002");
            txt_tp1 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "txt_tp1");
            txt_tp2 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "txt_tp2");
            txt_bw1001 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "txt_bw1001");
            txt_bw1002 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "txt_bw1002");
            // This lookup is the last step, so every field is assigned once the page has finished
            // loading.
            cv_match = global::Xamarin.Forms.NameScopeExtensions.FindByName<MatchNoSort>(this, "cv_match");
        }
    }
}
