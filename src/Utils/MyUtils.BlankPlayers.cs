/*
 * Resets one page's match score display by blanking the name, count, fs and rank text of both
 * sides in its cv_oneMatch view and hiding its flag images.
 */
using Forms9Patch;
using System.Net.Http;
using System.Timers;
using Xamarin.Forms;

namespace RENROLIN.Utils
{
    /// <summary>
    /// 雜項常用工具
    /// </summary>
    partial class MyUtils
    {
        /// <summary>
        /// 清空比分數據(跳頁後清空)
        /// </summary>
        internal static void BlankPlayers(string page)
        {
            // The page is dynamic, so every member below is resolved only at run time; a page
            // without cv_oneMatch or one of these fields throws then, not at compile time.
            dynamic findPage = GetPage(page);
            // Chained assignment gives both sides the same empty text in one statement.
            findPage.cv_oneMatch.txt_name_1.Text = findPage.cv_oneMatch.txt_name_2.Text = string.Empty;

            findPage.cv_oneMatch.txt_name_1p.Text = findPage.cv_oneMatch.txt_name_2p.Text = string.Empty;

            findPage.cv_oneMatch.txt_cnt_1.Text = findPage.cv_oneMatch.txt_cnt_2.Text = string.Empty;

            findPage.cv_oneMatch.txt_cnt_1p.Text = findPage.cv_oneMatch.txt_cnt_2p.Text = string.Empty;

            findPage.cv_oneMatch.txt_fs_1.Text = findPage.cv_oneMatch.txt_fs_2.Text = string.Empty;

            findPage.cv_oneMatch.txt_fs_1p.Text = findPage.cv_oneMatch.txt_fs_2p.Text = string.Empty;

            findPage.cv_oneMatch.txt_rank_1.Text = findPage.cv_oneMatch.txt_rank_2.Text = string.Empty;

            // Flags are only hidden; their image source is left as it is.
            findPage.cv_oneMatch.img_flag_1.IsVisible = findPage.cv_oneMatch.img_flag_2.IsVisible = false;

            findPage.cv_oneMatch.img_flag_1p.IsVisible = findPage.cv_oneMatch.img_flag_2p.IsVisible = false;

        }
    }
}
