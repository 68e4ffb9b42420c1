/*
 * Unit tests that call MyUtils helpers directly, without the harness: round numbers, seed and
 * match-code formatting, match-state text, and lookups in a ParameterModel list.
 */
using System.Collections.Generic;
using RENROLIN.Models;
using RENROLIN.Utils;
using Xunit;

namespace RENROLIN.Tests
{
    // The rules of MyUtils that the order of play, results and home page rest on.
    public class UtilsTests
    {
        [Theory]
        [InlineData(1, 4, 2)]
        [InlineData(3, 4, 1)]
        [InlineData(1, 6, 3)]
        public void RoundNumberComesFromTheMatchNumberAndTheDrawSize(int matchNo, int drawSize, int roundNo)
        {
            Assert.Equal(roundNo, MyUtils.GetRoundNo(matchNo, drawSize));
        }

        [Fact]
        public void SeedIsBracketedUnlessEmptyOrZero()
        {
            // Padding around the seed is trimmed, and both "0" and a blank seed give an empty
            // string instead of brackets.
            Assert.Equal("[3]", MyUtils.FormatSeed(" 3 "));
            Assert.Equal("", MyUtils.FormatSeed("0"));
            Assert.Equal("", MyUtils.FormatSeed(" "));
        }

        [Fact]
        public void MatchCodeIsTheEventAndTheNumberOnThreeDigits()
        {
            Assert.Equal("MS002", MyUtils.MatchCode("MS", 2));
            Assert.Equal("MD012", MyUtils.MatchCode("MD", 12));
            Assert.Equal("MS128", MyUtils.MatchCode("MS", 128));
        }

        [Fact]
        public void MatchStateIsReadableAndAMatchWithoutOneShowsItsStartTime()
        {
            // State codes are matched after trimming, as "P " shows. A blank state gives the start
            // time, and an unknown code gives an empty string.
            Assert.Equal("11:00", MyUtils.GetMatchState(" ", "11:00"));
            Assert.Equal(AppResources.finished, MyUtils.GetMatchState("F", "11:00"));
            Assert.Equal(AppResources.live, MyUtils.GetMatchState("P ", "11:00"));
            Assert.Equal(AppResources.suspended, MyUtils.GetMatchState("S", "11:00"));
            Assert.Equal("", MyUtils.GetMatchState("X", "11:00"));
        }

        /// <summary>
        /// Codes and values are padded with spaces so the lookups below prove both are trimmed.
        /// MatchOfTheDay appears twice, told apart by a day number in Param1.
        /// </summary>
        static readonly List<ParameterModel> parameters = new List<ParameterModel>
        {
            new ParameterModel { Code = "DayNo ", Param1 = " 2 ", Param2 = "" },
            new ParameterModel { Code = "NewsLetterPDF", Param1 = "news.pdf", Param2 = " 1 " },
            new ParameterModel { Code = "MatchOfTheDay", Param1 = "1", Param2 = "MS002" },
            new ParameterModel { Code = "MatchOfTheDay", Param1 = "2", Param2 = " MD003 " },
        };

        [Fact]
        public void ParametersAreFoundByTheirCodeTrimmedAndMissingOnesAreEmpty()
        {
            Assert.Equal("2", MyUtils.GetParam1("DayNo", parameters));
            Assert.Equal("1", MyUtils.GetParam2(" NewsLetterPDF ", parameters));
            Assert.Equal("", MyUtils.GetParam1("Flag", parameters));
            Assert.Equal("", MyUtils.GetParam2("Flag", parameters));
        }

        [Fact]
        public void MatchOfTheDayIsThatOfTheDayElseTheFirstMatch()
        {
            // For day 2, " MD003 " is found and trimmed. Day 3 has no entry, so the result is
            // MS001, which is the MatchCode form for singles match 1.
            Assert.Equal("MD003", MyUtils.GetMatchOfTheDay("2", parameters));
            Assert.Equal("MS001", MyUtils.GetMatchOfTheDay("3", parameters));
        }
    }
}
