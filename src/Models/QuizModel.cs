/*
 * Builds a quiz question and its answers from XML. Description, day and the on-site flag come from
 * the caller, while number, text and id come from the question element. Answers are read from
 * Answer elements under each child of the question, and each answer carries the question id.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using RENROLIN.Utils;

namespace RENROLIN.Models
{
    public class QuizModel

    {
        public string Description { get; set; }
        public string QuestionId { get; set; }

        public int QuestionNumber { get; set; }

        public string Question { get; set; }

        public string DayNo { get; set; }

        public string YourAnswerId { get; set; }

        public List<AnswerModel> AnswerList { get; set; }

        public bool OnSite { get; set; }

        public QuizModel() {

        }

        /// <summary>
        /// A null question node leaves every property at its default. onSite must not be null, and
        /// any value other than "0" counts as true.
        /// </summary>
        public QuizModel(XmlNode nodeQuestion, string description, string dayNo, string onSite)
        {
            if (nodeQuestion != null)
            {
                Description = description;
                DayNo = dayNo;
                OnSite = onSite.Equals("0") ? false : true;
                // A non-numeric QuestionNumber or AnswerNumber parses as 0.
                int.TryParse(MyUtils.CheckNull(nodeQuestion.Attributes["QuestionNumber"]), out var questionNumber);
                QuestionNumber = questionNumber;
                Question = MyUtils.CheckNull(nodeQuestion.Attributes["Question"]);
                string qId = QuestionId = MyUtils.CheckNull(nodeQuestion.Attributes["QuestionId"]);
                foreach (XmlNode child in nodeQuestion.ChildNodes)
                {
                    AnswerList = new List<AnswerModel>();
                    XmlNodeList list = child.SelectNodes("Answer");
                    foreach (XmlNode item2 in list)
                    {
                        int.TryParse(MyUtils.CheckNull(item2.Attributes["AnswerNumber"]), out var answerNumber);
                        // AnswerId and Answer are required attributes and are trimmed. Exact is
                        // false only for the text "0".
                        AnswerList.Add(new AnswerModel()
                        {
                            QuestionId = qId,
                            AnswerId = item2.Attributes["AnswerId"].Value.Trim(),
                            Exact = MyUtils.CheckNull(item2.Attributes["Exact"]).Equals("0") ? false : true,
                            AnswerDescription = item2.Attributes["Answer"].Value.Trim(),
                            AnswerNumber = answerNumber
                        });
                    }
                }
            }
        }

    }

    public class AnswerModel
    {

        public int AnswerNumber { get; set; }
        public bool Exact { get; set; }
        public string AnswerId { get; set; }
        public string QuestionId { get; set; }
        public string AnswerDescription { get; set; }
    }
}
