using log4net;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Analysis
{
    /// <summary>
    /// One shared instance per supported numbered bullet style, each holding its sample label such
    /// as "1." or "a)". Instances come only from the registry, never from callers.
    /// </summary>
    public class BulletStyleInfo : OptionBase<SelnoNia.Application_Core.BulletStyle>
    {
        /// <summary>
        /// This dictionary is like the look up of all the Flyweights.
        /// </summary>
        public static readonly Dictionary<SelnoNia.Application_Core.BulletStyle, BulletStyleInfo> StyleRegistry;

        /// <summary>
        /// Bullet styles with numeric label formats.
        /// </summary>
        private static readonly IList<SelnoNia.Application_Core.BulletStyle> m_numbers;

        /// <summary>
        /// Bullet styles with alphabetic label formats of lower case.
        /// </summary>
        private static readonly IList<SelnoNia.Application_Core.BulletStyle> m_lettersLowercase;

        /// <summary>
        /// Bullet styles with alphabetic label formats of upper case.
        /// </summary>
        private static readonly IList<SelnoNia.Application_Core.BulletStyle> m_lettersUppercase;


        /// <summary>
        /// Characters used when a dot paremeter is defined as alpha lower case and the item order uses the limited series 'a' to 'j'.
        /// </summary>
        /// <remarks>
        /// This is the lowercase equivalent of <see cref="m_alphaUppercaseDot"/>.
        /// </remarks>
        private static char[] m_alphaLowercaseDot;

        /// <summary>
        /// Characters used when a dot paremeter is defined as alpha upper case and the item order uses the limited series 'A' to 'J'.
        /// </summary>
        /// <remarks>
        /// This is the uppercase equivalent of <see cref="m_alphaLowercaseDot"/>.
        /// </remarks>
        private static char[] m_alphaUppercaseDot;


        /// <summary>
        /// Only six styles are registered: upper letters, lower letters and arabic numbers, each
        /// with a period or a right parenthesis. Any other BulletStyle has no instance.
        /// </summary>
        static BulletStyleInfo()
        {

            m_numbers = new List<SelnoNia.Application_Core.BulletStyle>();
            m_lettersLowercase = new List<SelnoNia.Application_Core.BulletStyle>();
            m_lettersUppercase = new List<SelnoNia.Application_Core.BulletStyle>();

            // Letter labels stop at the tenth item, so an index above 10 throws in UpperLetterFor
            // and LowerLetterFor.
            m_alphaLowercaseDot = new char[] { 'a', 'b', 'c', 'd', 'e', 'f', 'g', 'h', 'i', 'j' };
            m_alphaUppercaseDot = new char[] { 'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'I', 'J' };

            StyleRegistry = new Dictionary<SelnoNia.Application_Core.BulletStyle, BulletStyleInfo>();
            StyleRegistry[SelnoNia.Application_Core.BulletStyle.ppBulletAlphaUCParenRight] = new BulletStyleInfo(SelnoNia.Application_Core.BulletStyle.ppBulletAlphaUCParenRight, "A)");
            StyleRegistry[SelnoNia.Application_Core.BulletStyle.ppBulletAlphaUCPeriod] = new BulletStyleInfo(SelnoNia.Application_Core.BulletStyle.ppBulletAlphaUCPeriod, "A.");

            StyleRegistry[SelnoNia.Application_Core.BulletStyle.ppBulletAlphaLCParenRight] = new BulletStyleInfo(SelnoNia.Application_Core.BulletStyle.ppBulletAlphaLCParenRight, "a)");
            StyleRegistry[SelnoNia.Application_Core.BulletStyle.ppBulletAlphaLCPeriod] = new BulletStyleInfo(SelnoNia.Application_Core.BulletStyle.ppBulletAlphaLCPeriod, "a.");

            StyleRegistry[SelnoNia.Application_Core.BulletStyle.ppBulletArabicParenRight] = new BulletStyleInfo(SelnoNia.Application_Core.BulletStyle.ppBulletArabicParenRight, "1)");
            StyleRegistry[SelnoNia.Application_Core.BulletStyle.ppBulletArabicPeriod] = new BulletStyleInfo(SelnoNia.Application_Core.BulletStyle.ppBulletArabicPeriod, "1.");

            // These lists drive IsArabic, IsUpperAlpha and IsLowerAlpha. A style added to the
            // registry must also go into one of them, or FormatNumber throws for it.
            m_lettersUppercase.Add(SelnoNia.Application_Core.BulletStyle.ppBulletAlphaUCParenRight);
            m_lettersUppercase.Add(SelnoNia.Application_Core.BulletStyle.ppBulletAlphaUCPeriod);

            m_lettersLowercase.Add(SelnoNia.Application_Core.BulletStyle.ppBulletAlphaLCParenRight);
            m_lettersLowercase.Add(SelnoNia.Application_Core.BulletStyle.ppBulletAlphaLCPeriod);

            m_numbers.Add(SelnoNia.Application_Core.BulletStyle.ppBulletArabicParenRight);
            m_numbers.Add(SelnoNia.Application_Core.BulletStyle.ppBulletArabicPeriod);
        }


        #region base methods

        #region constructors

        /// <summary>
        /// Do not call directly (private).
        /// </summary>
        /// <param name="arg_nameIndividual"></param>
        /// <param name="arg_character"></param>
        /// <remarks>
        /// private prevents sub classing.
        /// </remarks>
        private BulletStyleInfo(SelnoNia.Application_Core.BulletStyle arg_nameIndividual, string arg_character)
            : base(arg_nameIndividual, arg_character)
        {
            return;
        }

        #endregion constructors

        #region utility methods

        /// <summary>
        /// Gets the flyweight instance registered for the specified style.
        /// </summary>
        /// <param name="arg_singleton">The style.</param>
        /// <returns>
        ///   The registered instance if the specified arg_singleton exists; otherwise, <c>null</c>.
        /// </returns>
        public static BulletStyleInfo FromStyle(SelnoNia.Application_Core.BulletStyle arg_singleton)
        {
            // Returns null, rather than throwing, for a style outside the six registered ones.
            BulletStyleInfo flyWeightObject = null;
            if (StyleRegistry.ContainsKey(arg_singleton))
            {
                flyWeightObject = StyleRegistry[arg_singleton];
            }

            return flyWeightObject;
        }

        #endregion utility methods

        #region methods that emulate System.Enum

        /// <summary>
        /// Gets all of the Flymeight singleton instances.
        /// </summary>
        /// <value>The list.</value>
        public static IList<BulletStyleInfo> All
        {
            get
            {
                // http://stackoverflow.com/questions/1843766/how-to-convert-arraylist-to-an-strongly-typed-collection

                // Return a copy of the actual values!
                List<BulletStyleInfo> list = new List<BulletStyleInfo>(StyleRegistry.Values);

                return list;
            }
        }

        /// <summary>
        /// This emulates Enum.Parse (case sensitive).
        /// </summary>
        /// <param name="arg_strChar">Name of the arg_item.</param>
        /// <returns>On success, returns existing instance.</returns>
        public static BulletStyleInfo ParseStyle(string arg_strChar)
        {
            if (arg_strChar == null)
            {
                throw new ArgumentNullException("value", string.Empty);
            }

            // Throws for an unknown name as Enum.Parse does, but a valid enum name without a
            // registered instance yields null.
            SelnoNia.Application_Core.BulletStyle arg_item = (SelnoNia.Application_Core.BulletStyle)Enum.Parse(typeof(SelnoNia.Application_Core.BulletStyle), arg_strChar);
            BulletStyleInfo output = BulletStyleInfo.FromStyle(arg_item);
            return output;
        }


        /// <summary>
        /// This emulates Enum.TryParse.
        /// </summary>
        /// <param name="arg_strChar">Name of the arg_item.</param>
        /// <returns>
        /// 	The existing instance if the specified value exists; otherwise, <c>null</c>.
        /// </returns>
        public static BulletStyleInfo TryParseStyle(string arg_strChar)
        {
            if (arg_strChar == null)
            {
                throw new ArgumentNullException("value", string.Empty);
            }

            SelnoNia.Application_Core.BulletStyle result;
            // Null is returned both for an unparseable name and for a parsed style that is not
            // registered.
            bool success = Enum.TryParse<SelnoNia.Application_Core.BulletStyle>(arg_strChar, out result);
            BulletStyleInfo output = null;
            if (success)
            {
                output = BulletStyleInfo.FromStyle(result);
            }
            return output;
        }

        #endregion methods that emulate System.Enum

        #endregion base methods


        public bool IsArabic()
        {
            return m_numbers.Contains(Value2);
        }

        /// <summary>
        /// Gets a value indictating whether this instance is alpha.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance is alpha; otherwise, <c>false</c>.
        /// </returns>
        public bool IsAlpha()
        {
            if (IsUpperAlpha())
            {
                return true;
            }

            return IsLowerAlpha();
        }

        /// <summary>
        /// Gets a value indictating whether this instance is uppercase letter.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance is uppercase letter; otherwise, <c>false</c>.
        /// </returns>
        public bool IsUpperAlpha()
        {
            return m_lettersUppercase.Contains(Value2);
        }

        /// <summary>
        /// Gets a value indictating whether this instance is lowercase letter.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance is lowercase letter; otherwise, <c>false</c>.
        /// </returns>
        public bool IsLowerAlpha()
        {
            return m_lettersLowercase.Contains(Value2);
        }


        /// <summary>
        /// Gets the uppercase letter.
        /// </summary>
        /// <param name="arg_index">Should be one based.</param>
        /// <returns></returns>
        public static char UpperLetterFor(int arg_index)
        {

            if (arg_index <= 0)
            {
                throw new ArgumentException("arg_index (" + arg_index + ") parameter must be greater than zero.");
            }
            else if (arg_index > m_alphaUppercaseDot.Length)
            {
                throw new ArgumentException("arg_index (" + arg_index + ") parameter must be less than or equal to " + m_alphaUppercaseDot.Length);
            }


            // The index is one based, so 1 maps to 'A' and 10 to 'J'.
            int correctionForDot = arg_index - 1;
            char letter = m_alphaUppercaseDot[correctionForDot];

            return letter;
        }

        /// <summary>
        /// Gets the lowercase letter.
        /// </summary>
        /// <param name="arg_index">Should be one based.</param>
        /// <returns></returns>
        public static char LowerLetterFor(int arg_index)
        {
            if (arg_index <= 0)
            {
                throw new ArgumentException("arg_index (" + arg_index + ") parameter must be greater than zero.");
            }
            else if (arg_index > m_alphaLowercaseDot.Length)
            {
                throw new ArgumentException("arg_index (" + arg_index + ") parameter must be less than or equal to " + m_alphaLowercaseDot.Length);
            }


            int correctionForDot = arg_index - 1;
            char letter = m_alphaLowercaseDot[correctionForDot];

            return letter;
        }

        /// <summary>
        /// Converts the letter to index.
        /// </summary>
        /// <param name="letter">The letter.</param>
        /// <param name="num">The num.</param>
        /// <returns></returns>
        public static bool TryGetLetterIndex(char letter, out int num)
        {
            // Lower case is checked first. Either case yields the same one based result, for
            // example 'c' and 'C' both give 3. Characters outside a to j and A to J give false and
            // -1.
            int arg_index = Array.IndexOf(m_alphaLowercaseDot, letter);

            bool worked = false;
            num = -1;

            if (arg_index == -1)
            {
                arg_index = Array.IndexOf(m_alphaUppercaseDot, letter);
            }

            if (arg_index != -1)
            {
                num = arg_index + 1;
                worked = true;
            }

            return worked;
        }

        /// <summary>
        /// Gets the character based on the provided parameters.
        /// </summary>
        /// <param name="arg_index">The index.</param>
        /// <returns></returns>
        /// <exception cref="Exception">If the character cannot be determined.</exception>
        public string FormatLabel(int arg_index)
        {
            // The end symbol is the last character of the style's text, so
            // ppBulletAlphaLCParenRight with index 3 gives "c)", and ppBulletArabicPeriod with 12
            // gives "12.".
            if (arg_index <= 0)
            {
                throw new ArgumentException("arg_index (" + arg_index + ") parameter must be greater than zero.");
            }

            string output = FormatNumber(arg_index);
            string endSymbol = this.Text[Text.Length - 1].ToString();
            output = output + endSymbol;

            return output;
        }

        /// <summary>
        /// Gets the char part of FormatLabel(int arg_index).  Example is a the "1" in "1." or "1)"
        /// </summary>
        /// <param name="arg_index">The index within the set.</param>
        /// <returns>The index as a <see cref="String"/> based on the <see cref="System.Enum"/> determining (a) or (1) or whatever.</returns>
        /// <exception cref="ArgumentException">If arg_index is not valid.</exception>
        /// <exception cref="Exception">If a character cannot be determined.</exception>
        /// <remarks>Do not call this method unless required.  Ideally call <see cref="FormatLabel(int)"/>.  Call this only if you need part of the "index", such as the number.</remarks>
        public string FormatNumber(int arg_index)
        {
            if (arg_index <= 0)
            {
                throw new ArgumentException("arg_index (" + arg_index + ") parameter must be greater than zero.");
            }

            string output;

            // Numbers have no upper bound, but letter styles throw from the letter lookup above
            // index 10.
            if (IsArabic() == true)
            {
                output = arg_index.ToString();
            }
            else if (IsUpperAlpha())
            {
                output = UpperLetterFor(arg_index).ToString();
            }
            else if (IsLowerAlpha())
            {
                output = LowerLetterFor(arg_index).ToString();
            }
            else
            {
                // not mapped - so we cannot handle this BulletStyle
                throw new Exception("Unable to classify the individual BulletStyle value.");
            }
            return output;
        }


    }
}
