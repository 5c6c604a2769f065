/*
 * Holds fixed display names as public static lists: one list of section names, lists of Persian
 * names for each section and English lists beside them. Nothing here computes anything. Each list
 * is built once when the class is first used, and every caller shares that same list. A List
 * returns names by position, so inserting, removing or reordering an entry shifts every name after
 * it to a new index. The English lists and donut2FaSeasons hold a single empty entry.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Helper_Scripts
{
    /// <summary>
    /// Has no access modifier, so the class is internal to its assembly. Every member is static, so
    /// the lists can be reached without an instance.
    /// </summary>
    class NameHelper
    {
        /// <summary>
        /// Ten entries. Indices 0 to 3 are Persian section names and 4 to 7 are English ones. Index
        /// 8 is a Persian entry and index 9 is "Story". The fields are public and not readonly, so
        /// any caller can replace or change a list, and that change is seen everywhere.
        /// </summary>
        public static List<string> modeNames = new List<string> { "بخش شیرینی",
            "بخش مربا","بخش آبنبات","بخش تنقلات","Donut","Jam","Candy","Cookie","داستان", "Story"};

        /// <summary>
        /// 156 entries. The first 21 are single names. Then come 45 groups of three entries in a
        /// row, each made of a shared base name, then " * ", then one of three suffix words, always
        /// in the same order. Entry 21 + 3g + k is part k (0 to 2) of group g. For example, index
        /// 21 is the first part of group 0 and index 24 is the first part of group 1. Because the
        /// list runs to index 155, it cannot be read in step with any shorter list.
        /// </summary>
        public static List<string> donut1FaSeasons = new List<string>{"کیک یزدی"
            ,           "میکادو"
            ,           "شیرینی کشمشی"
            ,           "شیرینی خرمایی"
            ,           "شیرینی پاپیونی"
            ,           "شیرینی کره ای"
            ,           "زبان"
            ,           "شیرینی نارگیلی"
            ,           "شیرینی گردویی"
            ,           "شیرینی ناپلئونی"
            ,           "شیرینی خامه ای"
            ,           "رولت"
            ,           "پای سیب"
            ,           "شیرینی میوه ای"
            ,           "چیزکیک"
            ,           "تارت"
            ,           "مافین"
            ,           "براونی"
            ,           "قطاب"
            ,           "مسقطی"
            ,           "باقلوا"
            ,           "سالاد فصل * یک"
            ,           "سالاد فصل * دو"
            ,           "سالاد فصل * سه"
            ,           "ماست عسلی * یک"
            ,           "ماست عسلی * دو"
            ,           "ماست عسلی * سه"
            ,           "توت خامه ای * یک"
            ,           "توت خامه ای * دو"
            ,           "توت خامه ای * سه"
            ,           "سالاد توت فرنگی * یک"
            ,           "سالاد توت فرنگی * دو"
            ,           "سالاد توت فرنگی * سه"
            ,           "اسموتی وانیل و موز * یک"
            ,           "اسموتی وانیل و موز * دو"
            ,           "اسموتی وانیل و موز * سه"
            ,           "سیب پخته * یک"
            ,           "سیب پخته * دو"
            ,           "سیب پخته * سه"
            ,           "چیپس کلم * یک"
            ,           "چیپس کلم * دو"
            ,           "چیپس کلم * سه"
            ,           "شکلات تلخ * یک"
            ,           "شکلات تلخ * دو"
            ,           "شکلات تلخ * سه"
            ,           "آسموتی هلو * یک"
            ,           "آسموتی هلو * دو"
            ,           "آسموتی هلو * سه"
            ,           "پودینگ شکلات * یک"
            ,           "پودینگ شکلات * دو"
            ,           "پودینگ شکلات * سه"
            ,           "چیپس و سالسا * یک"
            ,           "چیپس و سالسا * دو"
            ,           "چیپس و سالسا * سه"
            ,           "آناناس کبابی * یک"
            ,           "آناناس کبابی * دو"
            ,           "آناناس کبابی * سه"
            ,           "کراکر شکلات فندق * یک"
            ,           "کراکر شکلات فندق * دو"
            ,           "کراکر شکلات فندق * سه"
            ,           "شکلات مغز دار * یک"
            ,           "شکلات مغز دار * دو"
            ,           "شکلات مغز دار * سه"
            ,           "پاپ کورن * یک"
            ,           "پاپ کورن * دو"
            ,           "پاپ کورن * سه"
            ,           "موز شکلات * یک"
            ,           "موز شکلات * دو"
            ,           "موز شکلات * سه"
            ,           "سالاد هویج و کشمش * یک"
            ,           "سالاد هویج و کشمش * دو"
            ,           "سالاد هویج و کشمش * سه"
            ,           "انجیر شکم پر * یک"
            ,           "انجیر شکم پر * دو"
            ,           "انجیر شکم پر * سه"
            ,           "بادام سوخته * یک"
            ,           "بادام سوخته * دو"
            ,           "بادام سوخته * سه"
            ,           "ساندویچ کلاب * یک"
            ,           "ساندویچ کلاب * دو"
            ,           "ساندویچ کلاب * سه"
            ,           "سالاد نخود * یک"
            ,           "سالاد نخود * دو"
            ,           "سالاد نخود * سه"
            ,           "ملون و پنیر * یک"
            ,           "ملون و پنیر * دو"
            ,           "ملون و پنیر * سه"
            ,           "چوب شور * یک"
            ,           "چوب شور * دو"
            ,           "چوب شور * سه"
            ,           "آجیل سویا * یک"
            ,           "آجیل سویا * دو"
            ,           "آجیل سویا * سه"
            ,           "سالاد مرکبات * یک"
            ,           "سالاد مرکبات * دو"
            ,           "سالاد مرکبات * سه"
            ,           "کره بادام زمینی * یک"
            ,           "کره بادام زمینی * دو"
            ,           "کره بادام زمینی * سه"
            ,           "پوره سیب دارچینی * یک"
            ,           "پوره سیب دارچینی * دو"
            ,           "پوره سیب دارچینی * سه"
            ,           "توت آجیلی * یک"
            ,           "توت آجیلی * دو"
            ,           "توت آجیلی * سه"
            ,           "انگور منجمد * یک"
            ,           "انگور منجمد * دو"
            ,           "انگور منجمد * سه"
            ,           "ماست کدو حلوایی * یک"
            ,           "ماست کدو حلوایی * دو"
            ,           "ماست کدو حلوایی * سه"
            ,           "سالاد تن ماهی * یک"
            ,           "سالاد تن ماهی * دو"
            ,           "سالاد تن ماهی * سه"
            ,           "چیپس موز * یک"
            ,           "چیپس موز * دو"
            ,           "چیپس موز * سه"
            ,           "شیر و بیسکویت * یک"
            ,           "شیر و بیسکویت * دو"
            ,           "شیر و بیسکویت * سه"
            ,           "کافه اسپرسو * یک"
            ,           "کافه اسپرسو * دو"
            ,           "کافه اسپرسو * سه"
            ,           "خرما شکم پر * یک"
            ,           "خرما شکم پر * دو"
            ,           "خرما شکم پر * سه"
            ,           "سالاد خیار * یک"
            ,           "سالاد خیار * دو"
            ,           "سالاد خیار * سه"
            ,           "سیب زمینی * یک"
            ,           "سیب زمینی * دو"
            ,           "سیب زمینی * سه"
            ,           "سالاد سزار * یک"
            ,           "سالاد سزار * دو"
            ,           "سالاد سزار * سه"
            ,           "کراکر نمکی * یک"
            ,           "کراکر نمکی * دو"
            ,           "کراکر نمکی * سه"
            ,           "دسر میوه ای * یک"
            ,           "دسر میوه ای * دو"
            ,           "دسر میوه ای * سه"
            ,           "ماست اسفناج * یک"
            ,           "ماست اسفناج * دو"
            ,           "ماست اسفناج * سه"
            ,           "زیتون پرورده * یک"
            ,           "زیتون پرورده * دو"
            ,           "زیتون پرورده * سه"
            ,           "دانه کدو تنبل * یک"
            ,           "دانه کدو تنبل * دو"
            ,           "دانه کدو تنبل * سه"
            ,           "سالاد کلم پیچ * یک"
            ,           "سالاد کلم پیچ * دو"
            ,           "سالاد کلم پیچ * سه"
            ,           "ماهی دودی * یک"
            ,           "ماهی دودی * دو"
            ,           "ماهی دودی * سه"
            };
        /// <summary>
        /// 36 entries, indices 0 to 35. The first 32 start with one shared word and the last four
        /// start with a different shared word.
        /// </summary>
        public static List<string> cookieFaSeasons = new List<string> 
        { "مربای هویج"
        ,     "مربای به"
        ,     "مربای بالنگ"
        ,     "مربای آلبالو"
        ,     "مربای پوست پرتقال"
        ,     "مربای بهار نارنج"
        ,     "مربای تمشک"
        ,     "مربای گیلاس"
        ,     "مربای شقاقل"
        ,     "مربای پوست هندوانه"
        ,     "مربای توت فرنگی"
        ,     "مربای گل محمدی"
        ,     "مربای كامكوات"
        ,     "مربای کیوی"
        ,     "مربای انجیر"
        ,     "مربای انار"
        ,     "مربای چغندر"
        ,     "مربای طالبی"
        ,     "مربای گلابی"
        ,     "مربای هلو"
        ,     "مربای گردو"
        ,     "مربای سیب با کشمش"
        ,     "مربای زردآلو"
        ,     "مربای زرشک"
        ,     "مربای زنجبیل و سیب"
        ,     "مربای کدوحلوایی"
        ,     "مربای سیب"
        ,     "مربای بادمجان"
        ,     "مربای نارنگی کاراملی"
        ,     "مربای آلو سیاه"
        ,     "مربای آلوئه ورا"
        ,     "مربای آناناس"
        ,     "مارمالاد پرتقال و فلفل"
        ,     "مارمالاد ریواس"
        ,     "مارمالاد شلیل"
        ,     "مارمالاد هلو و انبه"
        };
        /// <summary>
        /// Ten entries, indices 0 to 9, and every one starts with the same word.
        /// </summary>
        public static List<string> bonzaFaSeasons = new List<string>
        { "آبنبات ساده"
        ,     "آبنبات چوبی"
        ,     "آبنبات قیچی"
        ,     "آبنبات عسلی"
        ,     "آبنبات شیری"
        ,     "آبنبات قهوه"
        ,     "آبنبات زنجفیلی"
        ,     "آبنبات میوه ای"
        ,     "آبنبات ترش"
        ,     "آبنبات زعفرانی"
        };
        
        /// <summary>
        /// Holds one empty string, so Count is 1, not 0, and only index 0 is valid.
        /// </summary>
        public static List<string> donut2FaSeasons = new List<string>
        {
            ""
        };
        /// <summary>
        /// Ten entries made of one shared word followed by the digits 1 to 10, so the entry at
        /// index i carries the number i + 1.
        /// </summary>
        public static List<string> jellyFaSeasons = new List<string>
        {
              "صفحه 1",
                 "صفحه 2",
                 "صفحه 3",
                 "صفحه 4",
                 "صفحه 5",
                 "صفحه 6",
                 "صفحه 7",
                 "صفحه 8",
                 "صفحه 9",
                 "صفحه 10"
        };



        /// <summary>
        /// Each English list has a Persian list of the same base name above it, but holds only one
        /// empty entry, so reading it at any index above 0 throws ArgumentOutOfRangeException.
        /// </summary>
        public static List<string> jellyEnSeasons = new List<string>
        {
            ""
        };
        /// <summary>
        /// Has 1 entry against the 156 in donut1FaSeasons, in the same way that cookieEnSeasons has
        /// 1 against 36 and bonzaEnSeasons has 1 against 10. The English and Persian lists
        /// therefore cannot be indexed in parallel.
        /// </summary>
        public static List<string> donut1EnSeasons = new List<string>
        {
            ""
        };
        public static List<string> cookieEnSeasons = new List<string>
        {
            ""
        };
        public static List<string> bonzaEnSeasons = new List<string>
        {
            ""
        };
        public static List<string> donut2EnSeasons = new List<string>
        {
            ""
        };
    }
}
