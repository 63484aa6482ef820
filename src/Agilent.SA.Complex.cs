/*
 * Represents a complex number as a pair of doubles and provides arithmetic, exact comparison,
 * parsing and formatting for it. Parse accepts rectangular text such as "3 + 4i" and polar text
 * such as "2 @ 1.5 rad", with or without enclosing parentheses. It converts polar input to real
 * and imaginary parts before returning. ToString goes the other way: a format string selects
 * numeric style, precision, rectangular or polar display, vector layout, degrees and a j suffix,
 * and the result is built through composite formatting. Both directions take sign strings and the
 * list separator from a CultureInfo provider, or from the current thread's culture when the
 * provider is not a CultureInfo. The arithmetic operators delegate to the named static methods.
 */
namespace Agilent.SA
{
    using System;
    
    
    /// <summary>
    /// Value type that holds only the rectangular form, so its default value is 0 + 0i. Polar
    /// values exist only as locals inside Parse and ToString and are never stored.
    /// </summary>
    [System.Serializable()]
    public struct Complex : IFormattable, IConvertible, IComparable
    {
        
        /// <summary>
        /// Real part. It is read and written through Real, and operators == and != read it
        /// directly.
        /// </summary>
        private double real;
        
        private double imaginary;
        
        /// <summary>
        /// Builds a purely real value with imaginary part 0, so new Complex(5) equals 5 + 0i.
        /// </summary>
        public Complex(double realValue) : 
                this(realValue, 0)
        {
        }
        
        public Complex(double realValue, double imaginaryValue)
        {
            this.real = realValue;
            this.imaginary = imaginaryValue;
        }
        
        /// <summary>
        /// The setter changes only this instance. Because Complex is a struct, setting it on a
        /// copy, such as an element obtained by value, leaves the original unchanged.
        /// </summary>
        public double Real
        {
            get
            {
                return real;
            }
            set
            {
                real = value;
            }
        }
        
        public double Imaginary
        {
            get
            {
                return imaginary;
            }
            set
            {
                imaginary = value;
            }
        }
        
        /// <summary>
        /// Adds the two component hashes and masks off the sign bit, so the result is never
        /// negative. Addition ignores order, so swapped parts such as 1 + 2i and 2 + 1i hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return (real.GetHashCode() + imaginary.GetHashCode()) & Int32.MaxValue;
        }
        
        /// <summary>
        /// True when either part is infinite, so a value with a finite real part and an infinite
        /// imaginary part still counts as infinite.
        /// </summary>
        public static bool IsInfinity(Complex c)
        {
            return Double.IsInfinity(c.Real) || Double.IsInfinity(c.Imaginary);
        }
        
        /// <summary>
        /// A NaN in either part makes the whole value count as NaN.
        /// </summary>
        public static bool IsNaN(Complex c)
        {
            return Double.IsNaN(c.Real) || Double.IsNaN(c.Imaginary);
        }
        
        /// <summary>
        /// Checks each part separately, so a value with one negative-infinite and one
        /// positive-infinite part satisfies both this and IsPositiveInfinity.
        /// </summary>
        public static bool IsNegativeInfinity(Complex c)
        {
            return Double.IsNegativeInfinity(c.Real) || Double.IsNegativeInfinity(c.Imaginary);
        }
        
        public static bool IsPositiveInfinity(Complex c)
        {
            return Double.IsPositiveInfinity(c.Real) || Double.IsPositiveInfinity(c.Imaginary);
        }
        
        /// <summary>
        /// The default styles allow a decimal point, an exponent, a leading sign and surrounding
        /// white space in each numeric part. They apply only to the two numbers, not to the
        /// separators and suffixes between them.
        /// </summary>
        public static Complex Parse(string s)
        {
            System.Globalization.NumberStyles styles = ((System.Globalization.NumberStyles.Float 
                        | System.Globalization.NumberStyles.AllowLeadingWhite) 
                        | System.Globalization.NumberStyles.AllowTrailingWhite);
            return Parse(s, styles, null);
        }
        
        /// <summary>
        /// Uses the same default styles as Parse(string). The provider supplies the number format
        /// and, if it is a CultureInfo, also the sign strings and list separator.
        /// </summary>
        public static Complex Parse(string s, System.IFormatProvider provider)
        {
            System.Globalization.NumberStyles styles = ((System.Globalization.NumberStyles.Float 
                        | System.Globalization.NumberStyles.AllowLeadingWhite) 
                        | System.Globalization.NumberStyles.AllowTrailingWhite);
            return Parse(s, styles, provider);
        }
        
        public static Complex Parse(string s, System.Globalization.NumberStyles style)
        {
            return Parse(s, style, null);
        }
        
        /// <summary>
        /// Scans s once with the cursor ptr and accepts three shapes: rectangular "a + bi" or "a -
        /// bj", polar "m @ θ" with an optional unit, and parenthesised "(a, b)" or "(m, @ θ unit)"
        /// using the culture's list separator. Any violation of the shape throws FormatException.
        /// The two numeric slices go to Double.Parse with the caller's style and provider. Polar
        /// input is converted to rectangular at the end, with radians assumed unless "°" appears.
        /// </summary>
        public static Complex Parse(string s, System.Globalization.NumberStyles style, System.IFormatProvider provider)
        {
            if ((s == null))
            {
                throw new System.ArgumentNullException("s");
            }
            System.Globalization.NumberFormatInfo nfi;
            // Only a CultureInfo provider supplies the sign strings and list separator here. Any
            // other provider, or null, falls back to the current thread culture for these, while
            // Double.Parse still receives the original provider.
            System.Globalization.CultureInfo culture = (provider as System.Globalization.CultureInfo);
            string listSeparator;
            if ((culture != null))
            {
                nfi = culture.NumberFormat;
                listSeparator = culture.TextInfo.ListSeparator;
            }
            else
            {
                culture = System.Threading.Thread.CurrentThread.CurrentCulture;
                nfi = culture.NumberFormat;
                listSeparator = culture.TextInfo.ListSeparator;
            }
            // positive records the sign between the two parts in unparenthesised rectangular text.
            // It stays true for polar and parenthesised input, where the second number carries its
            // own sign.
            int ptr = 0;
            bool polar = false;
            bool parens = false;
            bool positive = true;
            bool degrees = false;
            Complex num = new Complex(0, 0);
            
            // Leading white space is skipped, so empty or all-white-space input fails at the check
            // below.
            while (((ptr < s.Length) 
                        && System.Char.IsWhiteSpace(s[ptr])))
            {
                ptr++;
            }
            if ((ptr >= s.Length))
            {
                throw new System.FormatException("BadComplexString");
            }
            // An opening parenthesis switches the grammar: parts are then split by the list
            // separator and closed by ')'.
            if ((s[ptr] == '('))
            {
                parens = true;
                ptr++;
            }
            while (((ptr < s.Length) 
                        && System.Char.IsWhiteSpace(s[ptr])))
            {
                ptr++;
            }
            if ((ptr >= s.Length))
            {
                throw new System.FormatException("BadComplexString");
            }
            // start marks the first character of the real part. ptr moves past it before scanning,
            // so a leading sign such as the '-' in "-3+4i" stays in the slice instead of ending
            // it.
            int start = ptr;
            ptr++;
            if (parens)
            {
                
                // Inside parentheses the real part runs until the list separator or white space,
                // so "(3, 4)" yields "3".
                while (((ptr < s.Length) 
                            && (!s.Substring(ptr, listSeparator.Length).Equals(listSeparator) 
                            && !System.Char.IsWhiteSpace(s[ptr]))))
                {
                    ptr++;
                }
            }
            else
            {
                // foundExponent is true only when the previous character was 'e' or 'E', which
                // lets an exponent's sign through. In "1e-5-2i" the '-' after 'e' is kept and the
                // next '-' ends the real part at "1e-5".
                bool foundExponent = false;
                
                while (((ptr < s.Length) 
                            && ((s[ptr] != '@') 
                            && !System.Char.IsWhiteSpace(s[ptr]))))
                {
                    // Only the first character of each culture sign string is compared here. A
                    // sign outside an exponent ends the real part because it starts the imaginary
                    // part.
                    if ((!foundExponent 
                                && ((s[ptr] == nfi.PositiveSign[0]) 
                                || (s[ptr] == nfi.NegativeSign[0]))))
                    {
                        break;
                    }
                    foundExponent = ((s[ptr] == 'e') 
                                || (s[ptr] == 'E'));
                    ptr++;
                }
            }
            // Reaching the end here means the text held only one number, so "3" or "(3" is
            // rejected.
            if ((ptr >= s.Length))
            {
                throw new System.FormatException("BadComplexString");
            }
            string matchedString = s.Substring(start, (ptr - start));
            num.Real = System.Double.Parse(matchedString, style, provider);
            while (((ptr < s.Length) 
                        && System.Char.IsWhiteSpace(s[ptr])))
            {
                ptr++;
            }
            if ((ptr >= s.Length))
            {
                throw new System.FormatException("BadComplexString");
            }
            // Parenthesised text must continue with the list separator, because any sign belongs
            // to the second number itself.
            if (parens)
            {
                if (!s.Substring(ptr, listSeparator.Length).Equals(listSeparator))
                {
                    throw new System.FormatException("BadComplexString");
                }
                ptr += listSeparator.Length;
            }
            else
            {
                // Unparenthesised text needs a sign or '@' between the parts. The negative sign is
                // tested first; when it is found, the imaginary value is negated after parsing.
                if ((System.String.Compare(s, ptr, nfi.NegativeSign, 0, System.Math.Min(nfi.NegativeSign.Length, (s.Length - ptr))) == 0))
                {
                    positive = false;
                    ptr += nfi.NegativeSign.Length;
                }
                else
                {
                    if ((System.String.Compare(s, ptr, nfi.PositiveSign, 0, System.Math.Min(nfi.PositiveSign.Length, (s.Length - ptr))) == 0))
                    {
                        positive = true;
                        ptr += nfi.PositiveSign.Length;
                    }
                    else
                    {
                        // Neither sign matched, so only '@' remains, marking polar form with the
                        // magnitude first and the angle second.
                        if ((s[ptr] != '@'))
                        {
                            throw new System.FormatException("BadComplexString");
                        }
                        polar = true;
                        ptr++;
                    }
                }
            }
            while (((ptr < s.Length) 
                        && System.Char.IsWhiteSpace(s[ptr])))
            {
                ptr++;
            }
            if ((ptr >= s.Length))
            {
                throw new System.FormatException("BadComplexString");
            }
            // In parentheses the polar marker follows the separator, as in "(2, @ 1.5 rad)".
            if ((parens && (s[ptr] == '@')))
            {
                polar = true;
                ptr++;
                while (((ptr < s.Length) 
                            && System.Char.IsWhiteSpace(s[ptr])))
                {
                    ptr++;
                }
                if ((ptr >= s.Length))
                {
                    throw new System.FormatException("BadComplexString");
                }
            }
            // As with the real part, the first character is taken before scanning, so a leading
            // sign stays in the angle or imaginary slice.
            start = ptr;
            ptr++;
            if (!polar)
            {
                if (!parens)
                {
                    
                    // The rectangular imaginary part ends at its 'i' or 'j' suffix or at white
                    // space, so "4i" yields "4".
                    while (((ptr < s.Length) 
                                && ((s[ptr] != 'i') 
                                && ((s[ptr] != 'j') 
                                && !System.Char.IsWhiteSpace(s[ptr])))))
                    {
                        ptr++;
                    }
                }
                else
                {
                    
                    // In parentheses the imaginary part ends at ')' or white space, and no i or j
                    // suffix is accepted.
                    while (((ptr < s.Length) 
                                && ((s[ptr] != ')') 
                                && !System.Char.IsWhiteSpace(s[ptr]))))
                    {
                        ptr++;
                    }
                }
            }
            else
            {
                if (!parens)
                {
                    
                    // An unparenthesised angle stops at lowercase 'r' or 'd' or at white space, so
                    // "1.5rad" yields "1.5". Reaching the end of the string is allowed here and
                    // means no unit was given.
                    while (((ptr < s.Length) 
                                && ((s[ptr] != 'r') 
                                && ((s[ptr] != 'd') 
                                && !System.Char.IsWhiteSpace(s[ptr])))))
                    {
                        ptr++;
                    }
                }
                else
                {
                    
                    // In parentheses the angle also stops at ')', and the unit letters are
                    // compared case-insensitively.
                    while (((ptr < s.Length) 
                                && ((s[ptr] != ')') 
                                && ((System.Char.ToLower(s[ptr]) != 'd') 
                                && ((System.Char.ToLower(s[ptr]) != 'r') 
                                && !System.Char.IsWhiteSpace(s[ptr]))))))
                    {
                        ptr++;
                    }
                }
            }
            // Only unparenthesised polar text may end right after the second number. Every other
            // shape still needs its suffix or ')'.
            if ((parens || !polar))
            {
                if ((ptr >= s.Length))
                {
                    throw new System.FormatException("BadComplexString");
                }
            }
            matchedString = s.Substring(start, (ptr - start));
            num.Imaginary = System.Double.Parse(matchedString, style, provider);
            // The separator sign is applied after parsing, so "3 - 4i" parses "4" and stores -4.
            if ((positive == false))
            {
                num.Imaginary = -1 * num.Imaginary;
            }
            while (((ptr < s.Length) 
                        && System.Char.IsWhiteSpace(s[ptr])))
            {
                ptr++;
            }
            if ((parens || !polar))
            {
                if ((ptr >= s.Length))
                {
                    throw new System.FormatException("BadComplexString");
                }
            }
            // The unit is optional: "°" selects degrees, "rad" selects radians, and no match
            // leaves degrees false, so the angle is taken as radians. Any other text left here
            // makes the ')' check or the end-of-string check below throw.
            if (polar)
            {
                string degWord = "°";
                string getWord = s.Substring(ptr, System.Math.Min(degWord.Length, (s.Length - ptr)));
                if (getWord.Equals(degWord))
                {
                    degrees = true;
                    ptr += degWord.Length;
                }
                else
                {
                    string radWord = "rad";
                    getWord = s.Substring(ptr, System.Math.Min(radWord.Length, (s.Length - ptr)));
                    if (getWord.Equals(radWord))
                    {
                        degrees = false;
                        ptr += radWord.Length;
                    }
                }
                while (((ptr < s.Length) 
                            && System.Char.IsWhiteSpace(s[ptr])))
                {
                    ptr++;
                }
                // Parenthesised polar text still needs its closing ')' after the unit.
                if ((parens && (ptr >= s.Length)))
                {
                    throw new System.FormatException("BadComplexString");
                }
            }
            // Closing check: ')' for parentheses, 'i' or 'j' for unparenthesised rectangular text,
            // and nothing for unparenthesised polar text.
            if (parens)
            {
                if ((s[ptr] != ')'))
                {
                    throw new System.FormatException("BadComplexString");
                }
                ptr++;
            }
            else
            {
                if ((polar == false))
                {
                    if (((s[ptr] == 'i') 
                                || (s[ptr] == 'j')))
                    {
                        ptr++;
                    }
                    else
                    {
                        throw new System.FormatException("BadComplexString");
                    }
                }
            }
            while (((ptr < s.Length) 
                        && System.Char.IsWhiteSpace(s[ptr])))
            {
                ptr++;
            }
            // Only white space may follow, so "3+4i x" fails here.
            if ((ptr != s.Length))
            {
                throw new System.FormatException("BadComplexString");
            }
            // Converts magnitude and angle to rectangular form. For example, "2 @ 0.5 rad" gives
            // 2·cos 0.5 ≈ 1.755 and 2·sin 0.5 ≈ 0.959.
            if (polar)
            {
                // Degrees are converted to radians first, so 90 becomes π/2 ≈ 1.5708.
                if ((degrees == true))
                {
                    num.Imaginary = (((num.Imaginary * System.Math.PI) 
                                / 180));
                }
                double mag = num.real;
                double phi = num.imaginary;
                // A negative magnitude is folded into the angle by adding π. So "-2@0rad" becomes
                // magnitude 2 at angle π, which is about -2 + 0i.
                if ((mag < 0))
                {
                    phi = (phi + System.Math.PI);
                    mag = -1 * mag;
                }
                double realVal = (mag * System.Math.Cos(phi));
                double imVal = (mag * System.Math.Sin(phi));
                num = new Complex(realVal, imVal);
            }
            return num;
        }
        
        public static Complex Add(Complex c1, Complex c2)
        {
            return new Complex((c1.Real + c2.Real), (c1.Imaginary + c2.Imaginary));
        }
        
        /// <summary>
        /// Multiplies c1 by the conjugate of c2 and divides both parts by |c2|². For example,
        /// (1+2i)/(3+4i) gives (3+8)/25 = 0.44 and (6-4)/25 = 0.08. A zero divisor makes the
        /// denominator 0, giving IEEE infinity or NaN parts rather than an exception.
        /// </summary>
        public static Complex Divide(Complex c1, Complex c2)
        {
            double denominator = ((c2.Real * c2.Real) 
                        + (c2.Imaginary * c2.Imaginary));
            double newReal = ((c1.Real * c2.Real) 
                        + (c1.Imaginary * c2.Imaginary));
            newReal = (newReal / denominator);
            double newImaginary = ((c1.Imaginary * c2.Real) 
                        - (c1.Real * c2.Imaginary));
            newImaginary = (newImaginary / denominator);
            return new Complex(newReal, newImaginary);
        }
        
        /// <summary>
        /// Any argument that is not a Complex, including null, gives false. Otherwise both parts
        /// are compared exactly through ==, so a value with a NaN part is not equal even to itself.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is Complex))
            {
                return false;
            }
            Complex c = ((Complex)(obj));
            return (c == this);
        }
        
        public static bool Equals(Complex c1, Complex c2)
        {
            return (c1 == c2);
        }
        
        /// <summary>
        /// Uses the product rule (a+bi)(c+di) = (ac−bd) + (ad+bc)i. For example, (1+2i)(3+4i) gives
        /// real 3 − 8 = −5 and imaginary 4 + 6 = 10.
        /// </summary>
        public static Complex Multiply(Complex c1, Complex c2)
        {
            double newReal = ((c1.Real * c2.Real) 
                        - (c1.Imaginary * c2.Imaginary));
            double newImaginary = ((c1.Real * c2.Imaginary) 
                        + (c1.Imaginary * c2.Real));
            return new Complex(newReal, newImaginary);
        }
        
        public static Complex Negate(Complex c)
        {
            return new Complex(-c.Real, -c.Imaginary);
        }
        
        public static Complex Subtract(Complex c1, Complex c2)
        {
            return new Complex((c1.Real - c2.Real), (c1.Imaginary - c2.Imaginary));
        }
        
        public static Complex Conjugate(Complex c)
        {
            return new Complex(c.Real, -c.Imaginary);
        }
        
        /// <summary>
        /// Returns the Euclidean length sqrt(re² + im²), so 3 + 4i gives 5.
        /// </summary>
        public static double Magnitude(Complex c)
        {
            return System.Math.Sqrt(((c.Real * c.Real) 
                            + (c.Imaginary * c.Imaginary)));
        }
        
        /// <summary>
        /// Returns the angle in radians from Math.Atan2(imaginary, real), between −π and π. For
        /// example, 0 + 1i gives π/2 and −1 + 0i gives π.
        /// </summary>
        public static double Phase(Complex c)
        {
            return System.Math.Atan2(c.Imaginary, c.Real);
        }
        
        public static Complex operator +(Complex c1, Complex c2)
        {
            return Add(c1, c2);
        }
        
        public static Complex operator /(Complex c1, Complex c2)
        {
            return Divide(c1, c2);
        }
        
        /// <summary>
        /// Compares both doubles exactly with no tolerance, so results of different arithmetic
        /// paths can differ in the last bit and compare unequal.
        /// </summary>
        public static bool operator ==(Complex c1, Complex c2)
        {
            return ((c1.real == c2.real) 
                        && (c1.imaginary == c2.imaginary));
        }
        
        /// <summary>
        /// Lets a double be used wherever a Complex is expected, so c * 2.0 multiplies by 2 + 0i.
        /// </summary>
        public static implicit operator Complex(double d)
        {
            return new Complex(d);
        }
        
        /// <summary>
        /// True as soon as either part differs, mirroring == exactly.
        /// </summary>
        public static bool operator !=(Complex c1, Complex c2)
        {
            return ((c1.real != c2.real) 
                        || (c1.imaginary != c2.imaginary));
        }
        
        public static Complex operator *(Complex c1, Complex c2)
        {
            return Multiply(c1, c2);
        }
        
        public static Complex operator -(Complex c1, Complex c2)
        {
            return Subtract(c1, c2);
        }
        
        public static Complex operator -(Complex c)
        {
            return Negate(c);
        }
        
        /// <summary>
        /// With no format, the four-argument overload picks E or F from the magnitudes of the
        /// parts, uses precision 4 and shows rectangular form.
        /// </summary>
        public override string ToString()
        {
            return ToString(null, null);
        }
        
        public string ToString(System.IFormatProvider provider)
        {
            return ToString(null, provider);
        }
        
        public string ToString(string format)
        {
            return ToString(format, null);
        }
        
        /// <summary>
        /// Reads format one character at a time. It accepts at most one numeric style (E, F, G, M,
        /// N or R in either case), one display letter (C for rectangular, P for polar), v for
        /// vector layout, d for degrees, j for a j suffix, and one run of digits for precision. Any
        /// other character, a repeat or a forbidden combination throws FormatException. The style
        /// and precision become a specifier such as ":F4", which is spliced into a composite
        /// template and applied with the caller's provider.
        /// </summary>
        public string ToString(string format, System.IFormatProvider provider)
        {
            System.Globalization.NumberFormatInfo nfi;
            System.Globalization.CultureInfo culture = (provider as System.Globalization.CultureInfo);
            string listSeparator;
            if ((culture != null))
            {
                nfi = culture.NumberFormat;
                listSeparator = culture.TextInfo.ListSeparator;
            }
            else
            {
                culture = System.Threading.Thread.CurrentThread.CurrentCulture;
                nfi = culture.NumberFormat;
                listSeparator = culture.TextInfo.ListSeparator;
            }
            // Defaults are uppercase rectangular display and precision 4. The style is chosen
            // later from the magnitudes when the format names none.
            char styleChar = '\0';
            char displayChar = 'C';
            bool vFormatting = false;
            bool degrees = false;
            bool jformat = false;
            string precisionString = "4";
            bool noStyleYet = true;
            bool noDisplayYet = true;
            bool noVYet = true;
            bool noDegYet = true;
            bool noJYet = true;
            bool noPrecYet = true;
            if ((format != null))
            {
                for (int i = 0; (i < format.Length); i++)
                {
                    char c = format[i];
                    switch (c)
                    {
                        case 'E':
                        case 'e':
                        case 'F':
                        case 'f':
                        case 'G':
                        case 'g':
                        case 'M':
                        case 'm':
                        case 'N':
                        case 'n':
                        case 'R':
                        case 'r':
                            if ((noStyleYet == true))
                            {
                                styleChar = format[i];
                                noStyleYet = false;
                            }
                            else
                            {
                                throw new System.FormatException("MultipleNumberFmt");
                            }
                            break;
                        case 'C':
                        case 'c':
                            // C is rejected after d, because the code allows degrees only with
                            // polar display.
                            if ((noDegYet == false))
                            {
                                throw new System.FormatException("CWithD");
                            }
                            if ((noDisplayYet == true))
                            {
                                displayChar = format[i];
                                noDisplayYet = false;
                            }
                            else
                            {
                                throw new System.FormatException("CpxFormat_MultipleDisplayFmt");
                            }
                            break;
                        case 'P':
                        case 'p':
                            // P is rejected after j, because the j suffix belongs to rectangular
                            // output.
                            if ((noJYet == false))
                            {
                                throw new System.FormatException("PWithJ");
                            }
                            if ((noDisplayYet == true))
                            {
                                displayChar = format[i];
                                noDisplayYet = false;
                            }
                            else
                            {
                                throw new System.FormatException("MultipleDisplayFmt");
                            }
                            break;
                        case 'v':
                            // v is rejected after j, so vector layout and the j suffix never
                            // combine.
                            if ((noJYet == false))
                            {
                                throw new System.FormatException("VWithJ");
                            }
                            if ((noVYet == true))
                            {
                                vFormatting = true;
                                noVYet = false;
                            }
                            else
                            {
                                throw new System.FormatException("MultipleVectorFmt");
                            }
                            break;
                        // d is allowed only after P or p has been read. displayChar starts as 'C',
                        // so "Pd" is accepted while "dP" or a lone "d" throws.
                        case 'd':
                            if (((displayChar == 'C') 
                                        || ((displayChar == 'c') 
                                        || (noJYet == false))))
                            {
                                throw new System.FormatException("DWithCJ");
                            }
                            if ((noDegYet == true))
                            {
                                degrees = true;
                                noDegYet = false;
                            }
                            else
                            {
                                throw new System.FormatException("MultipleDegreeFmt");
                            }
                            break;
                        // j is rejected after P, v or d. C is the default display, so a lone "j"
                        // already gives rectangular output with a j suffix.
                        case 'j':
                            if (((displayChar == 'P') 
                                        || ((displayChar == 'p') 
                                        || ((noVYet == false) 
                                        || (noDegYet == false)))))
                            {
                                throw new System.FormatException("JWithPVD");
                            }
                            if ((noJYet == true))
                            {
                                jformat = true;
                                noJYet = false;
                            }
                            else
                            {
                                throw new System.FormatException("MultipleJFmt");
                            }
                            break;
                        case '0':
                        case '1':
                        case '2':
                        case '3':
                        case '4':
                        case '5':
                        case '6':
                        case '7':
                        case '8':
                        case '9':
                            // Reads the whole digit run at once, then steps i back by one so the
                            // for loop's increment lands on the next character; "F12" yields
                            // precision "12". Precision above 17 throws, as does a second digit
                            // run.
                            if ((noPrecYet == false))
                            {
                                throw new System.FormatException("MultiplePrecisionFmt");
                            }
                            precisionString = "";
                            
                            while (((i < format.Length) 
                                        && System.Char.IsDigit(format[i])))
                            {
                                precisionString = (precisionString + format[i]);
                                i++;
                            }
                            i--;
                            int precVal = System.Int32.Parse(precisionString);
                            if ((precVal > 17))
                            {
                                throw new System.FormatException("PrecisionOutOfRange");
                            }
                            noPrecYet = false;
                            break;
                        default:
                            throw new System.FormatException("InvalidCharacter");
                    }
                }
            }
            // When no style was given, E is chosen if either part is nonzero with magnitude at
            // most 0.001, or has magnitude at least 100; otherwise F is chosen, with case
            // following the display letter. For example, 250 + 1i gives E, while 3 + 4i and 0 + 0i
            // give F.
            if ((noStyleYet == true))
            {
                if ((((real <= 0.001) 
                                && ((real >= -0.001) 
                                && (real != 0))) || (((real >= 100) 
                                || ((real <= -100) 
                                || (((imaginary <= 0.001) 
                                && ((imaginary >= -0.001) 
                                && (imaginary != 0))) || ((imaginary >= 100) 
                                || (imaginary <= -100))))))))
                {
                    if (char.IsUpper(displayChar))
                    {
                        styleChar = 'E';
                    }
                    else
                    {
                        styleChar = 'e';
                    }
                }
                else
                {
                    if (char.IsUpper(displayChar))
                    {
                        styleChar = 'F';
                    }
                    else
                    {
                        styleChar = 'f';
                    }
                }
            }
            // M maps to the standard currency specifier C; the other style letters are used as
            // they are. F with default precision yields ":F4", which the templates below turn into
            // placeholders such as {0:F4}.
            string doubleFormatString = (":" 
                        + (((styleChar == 'M') ? 'C' : ((styleChar == 'm') ? 'c' : styleChar)) + precisionString));
            switch (displayChar)
            {
                case 'C':
                case 'c':
                    if ((vFormatting == true))
                    {
                        // Vector layout is "(re<separator> im)", for example "(3.0000, 4.0000)"
                        // with a comma separator.
                        string formatString = System.String.Format("({{0{0}}}{1} {{1{0}}})", doubleFormatString, listSeparator);
                        object[] args = new object[] { this.real, this.imaginary };
                        return System.String.Format(provider, formatString, args);
                    }
                    else
                    {
                        // The sign is printed separately and the imaginary part goes through
                        // Math.Abs, so 3 − 4i renders as "3.0000 - 4.0000i".
                        string signString = ((this.imaginary < 0) 
                                        ? nfi.NegativeSign : nfi.PositiveSign);
                        string charFlagString = (jformat ? "j" : "i");
                        string formatString = System.String.Format("{{0{0}}} {{1}} {{2{0}}}{{3}}", doubleFormatString);
                        object[] args = new object[] { this.real, signString, System.Math.Abs(this.imaginary), charFlagString };
                        return System.String.Format(provider, formatString, args);
                    }
                case 'P':
                case 'p':
                    {
                        // The automatic style above was chosen from the rectangular parts, not
                        // from the magnitude and phase printed here. With "Pd", 0 + 1i gives
                        // "1.0000 @ 90.0000 °".
                        string units = (degrees ? "°" : "rad");
                        string formatString;
                        if ((vFormatting == true))
                        {
                            formatString = System.String.Format("({{0{0}}}{2} @{{1{0}}} {1})", doubleFormatString, units, listSeparator);
                        }
                        else
                        {
                            formatString = System.String.Format("{{0{0}}} @ {{1{0}}} {1}", doubleFormatString, units);
                        }
                        double mag = Magnitude(this);
                        double phase = Phase(this);
                        // Phase returns radians, so with d the value is scaled by 180/π before
                        // formatting.
                        if ((degrees == true))
                        {
                            phase = ((phase * 180) 
                                        / System.Math.PI);
                        }
                        object[] args = new object[] { mag, phase };
                        return System.String.Format(provider, formatString, args);
                    }
                default:
                    return System.String.Empty;
            }
        }
        
        /// <summary>
        /// Every IConvertible conversion to a scalar, boolean, character, date or decimal throws
        /// InvalidCastException, as does ToType. Only ToString and GetTypeCode return a result.
        /// </summary>
        [System.CLSCompliant(false)]
        ulong System.IConvertible.ToUInt64(System.IFormatProvider provider)
        {
            throw new System.InvalidCastException("InvalidCast from Complex to UInt64");
        }
        
        [System.CLSCompliant(false)]
        sbyte System.IConvertible.ToSByte(System.IFormatProvider provider)
        {
            throw new System.InvalidCastException("InvalidCast from Complex to SByte");
        }
        
        double System.IConvertible.ToDouble(System.IFormatProvider provider)
        {
            throw new System.InvalidCastException("InvalidCast from Complex to Double");
        }
        
        System.DateTime System.IConvertible.ToDateTime(System.IFormatProvider provider)
        {
            throw new System.InvalidCastException("InvalidCast from Complex to DateTime");
        }
        
        float System.IConvertible.ToSingle(System.IFormatProvider provider)
        {
            throw new System.InvalidCastException("InvalidCast from Complex to Single");
        }
        
        bool System.IConvertible.ToBoolean(System.IFormatProvider provider)
        {
            throw new System.InvalidCastException("InvalidCast from Complex to Boolean");
        }
        
        int System.IConvertible.ToInt32(System.IFormatProvider provider)
        {
            throw new System.InvalidCastException("InvalidCast from Complex to Int32");
        }
        
        [System.CLSCompliant(false)]
        ushort System.IConvertible.ToUInt16(System.IFormatProvider provider)
        {
            throw new System.InvalidCastException("InvalidCast from Complex to UInt16");
        }
        
        short System.IConvertible.ToInt16(System.IFormatProvider provider)
        {
            throw new System.InvalidCastException("InvalidCast from Complex to Int16");
        }
        
        byte System.IConvertible.ToByte(System.IFormatProvider provider)
        {
            throw new System.InvalidCastException("InvalidCast from Complex to Byte");
        }
        
        char System.IConvertible.ToChar(System.IFormatProvider provider)
        {
            throw new System.InvalidCastException("InvalidCast from Complex to Char");
        }
        
        long System.IConvertible.ToInt64(System.IFormatProvider provider)
        {
            throw new System.InvalidCastException("InvalidCast from Complex to Int64");
        }
        
        System.TypeCode System.IConvertible.GetTypeCode()
        {
            return System.TypeCode.Object;
        }
        
        decimal System.IConvertible.ToDecimal(System.IFormatProvider provider)
        {
            throw new System.InvalidCastException("InvalidCast from Complex to Decimal");
        }
        
        /// <summary>
        /// Formats with the default format and the given provider.
        /// </summary>
        string System.IConvertible.ToString(System.IFormatProvider provider)
        {
            return ToString(provider);
        }
        
        /// <summary>
        /// Throws for every target type, including Complex itself and string.
        /// </summary>
        object System.IConvertible.ToType(System.Type conversionType, System.IFormatProvider provider)
        {
            throw new System.InvalidCastException("InvalidCast from Complex to Type");
        }
        
        [System.CLSCompliant(false)]
        uint System.IConvertible.ToUInt32(System.IFormatProvider provider)
        {
            throw new System.InvalidCastException("InvalidCast from Complex to UInt32");
        }
        
        /// <summary>
        /// Orders real parts first and compares imaginary parts only when the reals tie. So 1+5i
        /// sorts before 2+0i, and 1+2i before 1+3i. A null or non-Complex argument throws
        /// ArgumentException.
        /// </summary>
        int System.IComparable.CompareTo(object obj)
        {
            if (!(obj is Complex))
            {
                throw new System.ArgumentException("Argument is not Complex");
            }
            Complex t = ((Complex)(obj));
            int cmp = real.CompareTo(t.Real);
            if ((cmp == 0))
            {
                cmp = imaginary.CompareTo(t.Imaginary);
            }
            return cmp;
        }
    }
}
