// Constants the game's scripts share: the cup prize goals.
using System.Collections.Generic;

namespace Helper_Scripts
{
    public static class Constants
    {
        /// <summary>
        /// Extra words to find for each cup prize, by prizes already claimed; the last goal repeats after that.
        /// </summary>
        public static List<int> cupPrizeWordCount = new List<int> { 5, 10, 15, 20, 25, 30, 35, 40, 45, 50 };
    }
}
