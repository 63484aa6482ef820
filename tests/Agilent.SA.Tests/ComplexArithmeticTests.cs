/*
 * Checks the arithmetic, comparison and conversion behaviour of Complex. Each test builds values
 * from real and imaginary parts and asserts on those parts. Most comparisons round to 12 decimal
 * places, so tiny floating-point error does not fail a test. Equality, ordering and IConvertible
 * are tested through each public route, so the operators, the static methods and the interfaces
 * must agree.
 */
namespace Agilent.SA.Tests
{
    using System;
    using Xunit;
    
    
    // Arithmetic, magnitude and phase, equality, NaN and infinity checks,
    // ordering and IConvertible of Agilent.SA.Complex.
    public class ComplexArithmeticTests
    {
        
        /// <summary>
        /// The expected text in the Convert test is written for the invariant culture.
        /// </summary>
        private static readonly System.IFormatProvider Invariant = System.Globalization.CultureInfo.InvariantCulture;
        
        /// <summary>
        /// Each part is rounded to 12 decimal places before comparing, so rounding error from
        /// division is tolerated.
        /// </summary>
        private static void AssertComplex(double real, double imaginary, Complex actual)
        {
            Assert.Equal(real, actual.Real, 12);
            Assert.Equal(imaginary, actual.Imaginary, 12);
        }
        
        [Fact]
        public void StaticMethodsAndOperatorsComputeTheSameResults()
        {
            Complex a = new Complex(3, 4);
            Complex b = new Complex(1, -2);
            AssertComplex(4, 2, Complex.Add(a, b));
            AssertComplex(2, 6, Complex.Subtract(a, b));
            // (3+4i)(1-2i) = 3 - 6i + 4i - 8i² = 11 - 2i.
            AssertComplex(11, -2, Complex.Multiply(a, b));
            // (3+4i)/(1-2i) = (3+4i)(1+2i)/5 = (-5+10i)/5 = -1 + 2i.
            AssertComplex(-1, 2, Complex.Divide(a, b));
            AssertComplex(-3, -4, Complex.Negate(a));
            AssertComplex(3, -4, Complex.Conjugate(a));
            AssertComplex(4, 2, a + b);
            AssertComplex(2, 6, a - b);
            AssertComplex(11, -2, a * b);
            AssertComplex(-1, 2, a / b);
            AssertComplex(-3, -4, -a);
            // Multiplying the quotient back by b must restore a, within rounding.
            AssertComplex(3, 4, (a / b) * b);
        }
        
        [Fact]
        public void ImplicitConversionFromDoubleGivesARealNumber()
        {
            Complex two = 2.5;
            AssertComplex(2.5, 0, two);
            // The double 2.5 converts implicitly, so each part is scaled: 3·2.5 = 7.5 and 4·2.5 =
            // 10.
            AssertComplex(7.5, 10, new Complex(3, 4) * 2.5);
        }
        
        [Fact]
        public void MagnitudeAndPhaseFollowTheQuadrant()
        {
            Assert.Equal(5, Complex.Magnitude(new Complex(3, 4)), 12);
            Assert.Equal(5, Complex.Magnitude(new Complex(-3, -4)), 12);
            // Phase matches Atan2(imaginary, real). So -1+0i gives π on the negative real axis,
            // and -1-1i in the third quadrant gives -3π/4.
            Assert.Equal(System.Math.Atan2(4, 3), Complex.Phase(new Complex(3, 4)), 12);
            Assert.Equal(System.Math.PI, Complex.Phase(new Complex(-1, 0)), 12);
            Assert.Equal(-System.Math.PI / 2, Complex.Phase(new Complex(0, -2)), 12);
            Assert.Equal(-3 * System.Math.PI / 4, Complex.Phase(new Complex(-1, -1)), 12);
        }
        
        [Fact]
        public void EqualValuesAreEqualByEveryMeansAndHashAlike()
        {
            Complex a = new Complex(1.5, -2);
            Complex same = new Complex(1.5, -2);
            Assert.True(a.Equals(same));
            Assert.True(Complex.Equals(a, same));
            Assert.True(a == same);
            Assert.False(a != same);
            // Equal values must hash alike so they can act as dictionary or set keys.
            Assert.Equal(a.GetHashCode(), same.GetHashCode());
        }
        
        [Fact]
        public void ValuesDifferingInOnePartOrTypeAreNotEqual()
        {
            Complex a = new Complex(1.5, -2);
            Complex otherImaginary = new Complex(1.5, 2);
            Complex otherReal = new Complex(-1.5, -2);
            Assert.False(a.Equals(otherImaginary));
            Assert.False(Complex.Equals(a, otherReal));
            Assert.False(a == otherImaginary);
            Assert.True(a != otherReal);
            Assert.True(a != otherImaginary);
            // A boxed double and null are not Complex, so Equals returns false instead of
            // throwing.
            Assert.False(a.Equals(1.5));
            Assert.False(a.Equals(null));
        }
        
        [Fact]
        public void NaNAndInfinityChecksLookAtBothParts()
        {
            // Dividing by zero yields NaN parts instead of throwing DivideByZeroException.
            Assert.True(Complex.IsNaN(new Complex(1, 0) / new Complex(0, 0)));
            Assert.True(Complex.IsNaN(new Complex(1, System.Double.NaN)));
            Assert.False(Complex.IsNaN(new Complex(1, 2)));
            // One infinite part is enough. MaxValue is finite, so the second check is false.
            Assert.True(Complex.IsInfinity(new Complex(1, System.Double.NegativeInfinity)));
            Assert.False(Complex.IsInfinity(new Complex(System.Double.MaxValue, 1)));
            // The sign matters: a negative infinity counts only for IsNegativeInfinity, and vice
            // versa.
            Assert.True(Complex.IsPositiveInfinity(new Complex(System.Double.PositiveInfinity, 0)));
            Assert.True(Complex.IsPositiveInfinity(new Complex(0, System.Double.PositiveInfinity)));
            Assert.False(Complex.IsPositiveInfinity(new Complex(System.Double.NegativeInfinity, 0)));
            Assert.True(Complex.IsNegativeInfinity(new Complex(0, System.Double.NegativeInfinity)));
            Assert.True(Complex.IsNegativeInfinity(new Complex(System.Double.NegativeInfinity, 0)));
            Assert.False(Complex.IsNegativeInfinity(new Complex(System.Double.PositiveInfinity, 0)));
        }
        
        [Fact]
        public void SortingOrdersByRealPartThenImaginaryPart()
        {
            // The expected order is (-3,9), (1,-1), (1,5), (2,-5). The real part sorts first, and
            // the imaginary part breaks the tie between the two values with real part 1.
            Complex[] values = new Complex[] { new Complex(2, -5), new Complex(1, 5), new Complex(-3, 9), new Complex(1, -1) };
            System.Array.Sort(values);
            // Assert.Equal on Complex would compare through CompareTo itself, so the parts are compared.
            Assert.Equal(new double[] { -3, 1, 1, 2 }, System.Array.ConvertAll(values, c => c.Real));
            Assert.Equal(new double[] { 9, -1, 5, -5 }, System.Array.ConvertAll(values, c => c.Imaginary));
            Assert.Equal(0, ((System.IComparable)(new Complex(1, 5))).CompareTo(new Complex(1, 5)));
        }
        
        [Fact]
        public void CompareToANonComplexThrows()
        {
            System.IComparable a = new Complex(1, 2);
            // A non-Complex argument, including null, throws ArgumentException instead of ordering
            // null first.
            Assert.Throws<System.ArgumentException>(() => a.CompareTo(1.0));
            Assert.Throws<System.ArgumentException>(() => a.CompareTo(null));
        }
        
        [Fact]
        public void ConvertGivesTheTextOfToStringAndNoNumber()
        {
            Complex a = new Complex(3, -4);
            // Convert.ToString goes through IConvertible and yields the default ToString text.
            Assert.Equal(a.ToString(Invariant), System.Convert.ToString(a, Invariant));
            Assert.Equal("3.0000 - 4.0000i", System.Convert.ToString(a, Invariant));
            // The type code is Object, and numeric conversions throw because a complex value is
            // not a single number.
            Assert.Equal(System.TypeCode.Object, System.Convert.GetTypeCode(a));
            Assert.Throws<System.InvalidCastException>(() => System.Convert.ToDouble(a, Invariant));
            Assert.Throws<System.InvalidCastException>(() => System.Convert.ToInt32(a, Invariant));
        }
    }
}
