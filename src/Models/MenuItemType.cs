/*
 * Lists menu item kinds. Values number from zero in declaration order, so Home is 0 and Pdf is 16.
 */
namespace RENROLIN.Models
{
    public enum MenuItemType
    {
        Home,
        Oop,
        Result,
        Draw,
        Player,
        Sponsor,
        Ticket,
        Information,
        NewsLetter,
        SocialNetwork,
        PlayerWay,
        Quiz,
        QuizQuestion,
        QuizResult,
        Stat,
        WebPage,
        Pdf
    }
}
