/*
 * Holds one quiz result record as independent settable properties, with no logic or checks tying
 * them together.
 */
namespace RENROLIN.Views
{
    public class ResultQuizModel
    {
        public bool Exact { get; set; }
        public string Description { get; set; }
        public string Question { get; set; }
        public string Result { get; set; }
        public int QuestionNumber { get; set; }
        public string Answer { get; set; }
        public int AnswerNumber { get; set; }
        public string YourAnswer { get; set; }
        /// <summary>
        /// Sets nothing, so strings start null, numbers zero and Exact false until assigned.
        /// </summary>
        public ResultQuizModel()
        {
        }
    }
}
