/*
 * Checks the text side of Complex: parsing of rectangular, vector and polar notation, culture and
 * NumberStyles handling, and the format codes that ToString accepts and rejects. It also checks
 * that Parse reads back what ToString prints. Most tests pass the invariant culture explicitly.
 * The one test that calls the culture-less overloads sets CurrentCulture and restores it in
 * finally, so later tests run unaffected.
 */
namespace Agilent.SA.Tests
{
    using System;
    using Xunit;
    
    
    // Parse, ToString and IFormattable of Agilent.SA.Complex, and the round trip between them.
    public class ComplexTextTests
    {
        
        private static readonly System.Globalization.CultureInfo Invariant = System.Globalization.CultureInfo.InvariantCulture;
        
        /// <summary>
        /// The accepted forms are "a ± bi" (with i or j), "(a, b)", and "r @ angle" in rad or °.
        /// For example, 5 @ 53.1301° gives 5·cos = 3 and 5·sin = 4, and a magnitude of -5 negates
        /// both parts. The 0.0001 tolerance covers the rounded angles.
        /// </summary>
        [Theory]
        [InlineData("1 + 2i", 1, 2)]
        [InlineData("1-2j", 1, -2)]
        [InlineData("  -1.5e2 - 2.5E-1i  ", -150, -0.25)]
        [InlineData("1e-3+2i", 0.001, 2)]
        [InlineData("(3, 4)", 3, 4)]
        [InlineData("( -3 ,4 )", -3, 4)]
        [InlineData("5 @ 0.9273 rad", 3, 4)]
        [InlineData("5 @ 53.1301 °", 3, 4)]
        [InlineData("-5 @ 53.1301 °", -3, -4)]
        [InlineData("(5, @53.1301 °)", 3, 4)]
        public void ParseReadsRectangularVectorAndPolarText(string text, double real, double imaginary)
        {
            Complex c = Complex.Parse(text, Invariant);
            Assert.Equal(real, c.Real, 0.0001);
            Assert.Equal(imaginary, c.Imaginary, 0.0001);
        }
        
        [Fact]
        public void EveryParseOverloadReadsTheSameNumber()
        {
            System.Globalization.CultureInfo saved = System.Globalization.CultureInfo.CurrentCulture;
            try
            {
                // The overloads without a provider read CurrentCulture, so it is pinned to
                // invariant to make "1.5" parse the same everywhere.
                System.Globalization.CultureInfo.CurrentCulture = Invariant;
                Complex expected = new Complex(1.5, -2);
                Assert.Equal(expected, Complex.Parse("1.5 - 2i"));
                Assert.Equal(expected, Complex.Parse("1.5 - 2i", Invariant));
                Assert.Equal(expected, Complex.Parse("1.5 - 2i", System.Globalization.NumberStyles.Float));
                Assert.Equal(expected, Complex.Parse("1.5 - 2i", System.Globalization.NumberStyles.Float, Invariant));
                // AllowThousands lets ',' group digits, so "1,000" becomes 1000. With plain Float
                // the comma is rejected and Parse throws.
                Assert.Equal(new Complex(1000, 2), Complex.Parse("1,000 + 2i", (System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands)));
                Assert.Throws<System.FormatException>(() => Complex.Parse("1,000 + 2i", System.Globalization.NumberStyles.Float, Invariant));
            }
            finally
            {
                System.Globalization.CultureInfo.CurrentCulture = saved;
            }
        }
        
        [Fact]
        public void ParseAndToStringUseTheCulturesSeparators()
        {
            // de-DE uses ',' as its decimal separator, so vector parts are separated by ';'. The
            // '.' text below therefore fails under this culture.
            System.Globalization.CultureInfo german = new System.Globalization.CultureInfo("de-DE");
            Assert.Equal(new Complex(1.5, -2.5), Complex.Parse("(1,5; -2,5)", german));
            Assert.Equal(new Complex(1.5, -2.5), Complex.Parse("1,5 - 2,5i", german));
            Assert.Equal("(1,5000; -2,5000)", new Complex(1.5, -2.5).ToString("Cv", german));
            Assert.Throws<System.FormatException>(() => Complex.Parse("(1.5, -2.5)", german));
        }
        
        [Fact]
        public void ParseOfNullThrowsArgumentNullException()
        {
            Assert.Throws<System.ArgumentNullException>(() => Complex.Parse(null, Invariant));
        }
        
        /// <summary>
        /// Rejected inputs include empty text, a bare real number, an unclosed bracket, a missing
        /// separator, a missing or unknown unit letter, trailing text and a polar form without an
        /// angle.
        /// </summary>
        [Theory]
        [InlineData("")]
        [InlineData("   ")]
        [InlineData("5")]
        [InlineData("(3, 4")]
        [InlineData("(3 4)")]
        [InlineData("1 + 2")]
        [InlineData("1 + 2k")]
        [InlineData("1 + 2i x")]
        [InlineData("5 @")]
        public void ParseRejectsMalformedText(string text)
        {
            Assert.Throws<System.FormatException>(() => Complex.Parse(text, Invariant));
        }
        
        [Theory]
        [InlineData(3, -4, null, "3.0000 - 4.0000i")]
        [InlineData(3, -4, "C", "3.0000 - 4.0000i")]
        [InlineData(3, -4, "j", "3.0000 - 4.0000j")]
        [InlineData(3, -4, "Cv", "(3.0000, -4.0000)")]
        [InlineData(3, -4, "P", "5.0000 @ -0.9273 rad")]
        [InlineData(3, -4, "Pd", "5.0000 @ -53.1301 °")]
        [InlineData(3, -4, "Pvd", "(5.0000, @-53.1301 °)")]
        [InlineData(3, -4, "C2", "3.00 - 4.00i")]
        [InlineData(3, -4, "F17", "3.00000000000000000 - 4.00000000000000000i")]
        [InlineData(3, -4, "E3", "3.000E+000 - 4.000E+000i")]
        [InlineData(3, -4, "G", "3 - 4i")]
        [InlineData(1234.5, -4, "N1", "1,234.5 - 4.0i")]
        [InlineData(1234.5, -2, "M2", "¤1,234.50 - ¤2.00i")]
        [InlineData(3, -4, "m", "¤3.0000 - ¤4.0000i")]
        [InlineData(3, -4, "PvM1", "(¤5.0, @(¤0.9) rad)")]
        [InlineData(0.0001, 2, null, "1.0000E-004 + 2.0000E+000i")]
        [InlineData(0.0001, 2, "c", "1.0000e-004 + 2.0000e+000i")]
        [InlineData(1, 250, null, "1.0000E+000 + 2.5000E+002i")]
        [InlineData(300, 400, "p", "5.0000e+002 @ 9.2730e-001 rad")]
        [InlineData(0, 0.001, null, "0.0000E+000 + 1.0000E-003i")]
        [InlineData(99.5, 0.0015, null, "99.5000 + 0.0015i")]
        public void ToStringFollowsTheFormatCodes(double real, double imaginary, string format, string expected)
        {
            Assert.Equal(expected, new Complex(real, imaginary).ToString(format, Invariant));
        }
        
        [Fact]
        public void StringFormatPassesTheFormatCodeThroughIFormattable()
        {
            // String.Format hands "Pvd" to the IFormattable overload of ToString along with the
            // provider.
            Assert.Equal("a = (5.0000, @-53.1301 °)", System.String.Format(Invariant, "a = {0:Pvd}", new Complex(3, -4)));
        }
        
        /// <summary>
        /// Each of these is rejected: two layouts, two numeric letters, precision 18 (F17 is
        /// accepted), an unknown letter, d with rectangular form, flags in the wrong order or with
        /// an unsuitable layout, and a repeated flag.
        /// </summary>
        [Theory]
        [InlineData("CP")]
        [InlineData("NF")]
        [InlineData("C18")]
        [InlineData("C2F3")]
        [InlineData("x")]
        [InlineData("Cd")]
        [InlineData("PdC")]
        [InlineData("jP")]
        [InlineData("jv")]
        [InlineData("Pj")]
        [InlineData("vj")]
        [InlineData("vv")]
        [InlineData("Pdd")]
        [InlineData("Cjj")]
        public void ToStringRejectsBadFormatCodes(string format)
        {
            Assert.Throws<System.FormatException>(() => new Complex(3, -4).ToString(format, Invariant));
        }
        
        [Theory]
        [InlineData("C")]
        [InlineData("j")]
        [InlineData("Cv")]
        [InlineData("P")]
        [InlineData("Pvd")]
        public void ParseReadsBackWhatToStringPrints(string format)
        {
            // The 0.0005 tolerance covers the four printed decimals and the rounding of polar
            // angles.
            Complex value = new Complex(-2.71828, 1.41421);
            Complex back = Complex.Parse(value.ToString(format, Invariant), Invariant);
            Assert.Equal(value.Real, back.Real, 0.0005);
            Assert.Equal(value.Imaginary, back.Imaginary, 0.0005);
        }
    }
}
