/*
 * Fills a match score page's player widgets from a JSON player list kept in the app properties and
 * from the match model. The page is cleared first, then fetched as a dynamic object, so its
 * control names are resolved only at runtime. The loop finds each side's player by id and sets
 * photo, rank, seed, country, flag and names. For doubles, the photos are then replaced and the
 * partner fields are filled from the match model itself.
 */
using System;
using System.Collections.Generic;
using RENROLIN.Models;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace RENROLIN.Utils
{
    internal partial class MyUtils
    {
        internal static void FillPlayers(Models.MatchModel rm, string page, string photo)
        {
            // Clearing first means any field that is not matched below stays blank instead of
            // showing the previous match.
            BlankPlayers(page);
            // Needs PLAYERS_LIST, PHOTO_URL and FLAG_URL in the application properties; if a key
            // is missing, the indexer throws here.
            var list = JsonConvert.DeserializeObject<List<Models.PlayerModel>>(Application.Current.Properties["PLAYERS_LIST"].ToString());
            string url = Application.Current.Properties["PHOTO_URL"].ToString();
            string furl = Application.Current.Properties["FLAG_URL"].ToString();
            bool fillA = false, fillB = false;
            // Because the page is dynamic, every member used below is bound at runtime, and a page
            // without one of them throws.
            dynamic scorePage = GetPage(page);

            bool DOUBLE = rm.IsDouble;

            for (int i = 0; i < list.Count; i++)
            {
                // Ids are compared after trimming; fillA keeps a later duplicate id in the list
                // from overwriting the first match.
                if (rm.PlayerIdA.Trim().Equals(list[i].PlayerId.Trim()) && !fillA)
                {
                    //Players first pair
                    if (!DOUBLE)
                    {
                        // Any photo value other than "full" falls back to the short photo.
                        if (photo.Equals("full"))
                        {
                            DisplayImage(scorePage.img_player_1, url + list[i].FullPhoto);
                        }
                        else
                        {
                            DisplayImage(scorePage.img_player_1, url + list[i].Photo);
                        }
                        // The trailing space separates the rank from the seed that is appended
                        // below.
                        scorePage.cv_oneMatch.txt_rank_1.Text = AppResources.atp + list[i].Rank + " ";
                        scorePage.cv_oneMatch.txt_fs_1p.Text = CalculateAge(list[i].Birthday) + AppResources.years;
                    }

                    // In doubles the rank text is not set above, so the seed is appended to
                    // whatever the blanking step left there.
                    var player_rank = scorePage.cv_oneMatch.txt_rank_1;
                    player_rank.Text += list[i].Seed;

                    scorePage.cv_oneMatch.txt_cnt_1.Text = list[i].Country;
                    DisplayImage(scorePage.cv_oneMatch.img_flag_1, furl + list[i].Country + ".png");
                    // Index 1 of the name array goes to the name label and index 0 to the fs
                    // label, so the array needs at least two items.
                    scorePage.cv_oneMatch.txt_name_1.Text = rm.Name_A[1];
                    scorePage.cv_oneMatch.txt_fs_1.Text = rm.Name_A[0];
                    // Both flags become visible as soon as side A is found, even if side B never
                    // is.
                    scorePage.cv_oneMatch.img_flag_1.IsVisible = scorePage.cv_oneMatch.img_flag_2.IsVisible = true;
                    fillA = true;
                }

                //second player
                if (rm.PlayerIdB.Trim().Equals(list[i].PlayerId.Trim()) && !fillB)
                {
                    if (!DOUBLE)
                    {
                        if (photo.Equals("full"))
                        {
                            DisplayImage(scorePage.img_player_2, url + list[i].FullPhoto);
                        }
                        else
                        {
                            DisplayImage(scorePage.img_player_2, url + list[i].Photo);
                        }
                        scorePage.cv_oneMatch.txt_rank_2.Text = AppResources.atp + list[i].Rank + " ";
                        scorePage.cv_oneMatch.txt_fs_2p.Text = CalculateAge(list[i].Birthday) + AppResources.years;
                    }

                    DisplayImage(scorePage.cv_oneMatch.img_flag_2, furl + list[i].Country + ".png");
                    scorePage.cv_oneMatch.txt_cnt_2.Text = list[i].Country;

                    var player_rank = scorePage.cv_oneMatch.txt_rank_2;
                    player_rank.Text += list[i].Seed;

                    scorePage.cv_oneMatch.txt_name_2.Text = rm.Name_B[1];
                    scorePage.cv_oneMatch.txt_fs_2.Text = rm.Name_B[0];
                    fillB = true;
                }

                // Stops once both sides are found; otherwise the whole list is scanned.
                if (fillA && fillB) break;
            }

            // doubles

            if (DOUBLE)
            {

                // Any exception in this block, such as a short or null array, is swallowed, and
                // the remaining fields stay unset.
                try
                {

                    scorePage.cv_oneMatch.img_flag_1p.IsVisible = scorePage.cv_oneMatch.img_flag_2p.IsVisible = true;
                    // In doubles the per-player photos set in the loop are skipped and both sides
                    // show one generic picture.
                    scorePage.img_player_1.Source = url + AppResources.unknownDoublePicture;
                    scorePage.img_player_2.Source = url + AppResources.unknownDoublePicture;

                    // Only side A's partner names are null-checked; side B's are assigned as they
                    // are.
                    if (rm.Name_Ap[1] != null) scorePage.cv_oneMatch.txt_name_1p.Text = rm.Name_Ap[1];
                    if (rm.Name_Ap[0] != null) scorePage.cv_oneMatch.txt_fs_1p.Text = rm.Name_Ap[0];
                    scorePage.cv_oneMatch.img_flag_1p.Source = furl + rm.Cnt_A[1] + ".png";
                    scorePage.cv_oneMatch.txt_cnt_1p.Text = rm.Cnt_A[1];
                    scorePage.cv_oneMatch.txt_name_2p.Text = rm.Name_Bp[1];
                    scorePage.cv_oneMatch.txt_fs_2p.Text = rm.Name_Bp[0];
                    scorePage.cv_oneMatch.img_flag_2p.Source = furl + rm.Cnt_B[1] + ".png";
                    scorePage.cv_oneMatch.txt_cnt_2p.Text = rm.Cnt_B[1];
                }

                catch (Exception) { }

            }

            // The stats page also gets the match bound as a one-item list.
            if (page.Equals(Constant.KEY_STAT_PAGE))
            {
                var sa = new List<MatchModel>();
                sa.Add(rm);
                scorePage.cv_match.list.ItemsSource = sa;
            }

        }
    }
}
