/*
 * Checks that two or three arguments were given and parses the first two as complex numbers under
 * the invariant culture. It prints each result through ToString, using the optional third argument
 * as the format code. The exit code is 2 for wrong usage, 1 for a parse or format error and 0 on
 * success.
 */
namespace Agilent.SA
{
    using System;
    
    
    // The library's example: parses two complex numbers given on the command line
    // and prints their sums, differences, products and quotients in the given format.
    internal static class Program
    {
        
        private static int Main(string[] args)
        {
            // Two operands are required; a third argument, if present, is the format code.
            if (((args.Length < 2) 
                        || (args.Length > 3)))
            {
                System.Console.Error.WriteLine("usage: dotnet run --project example -- \"3 + 4i\" \"1 - 2i\" [format]");
                return 2;
            }
            // With the invariant culture, '.' is always the decimal separator, so "1.5" parses the
            // same on any machine.
            System.IFormatProvider culture = System.Globalization.CultureInfo.InvariantCulture;
            // A null format selects the default rectangular layout, such as "3.0000 - 4.0000i" in
            // the tests.
            string format = ((args.Length == 3) 
                        ? args[2] : null);
            try
            {
                Complex a = Complex.Parse(args[0], culture);
                Complex b = Complex.Parse(args[1], culture);
                System.Console.WriteLine("a         = {0}", a.ToString(format, culture));
                System.Console.WriteLine("b         = {0}", b.ToString(format, culture));
                System.Console.WriteLine("a + b     = {0}", (a + b).ToString(format, culture));
                System.Console.WriteLine("a - b     = {0}", (a - b).ToString(format, culture));
                System.Console.WriteLine("a * b     = {0}", (a * b).ToString(format, culture));
                // Dividing by 0 + 0i gives NaN parts rather than throwing, as the arithmetic tests
                // expect.
                System.Console.WriteLine("a / b     = {0}", (a / b).ToString(format, culture));
                System.Console.WriteLine("|a|       = {0}", Complex.Magnitude(a).ToString(culture));
                System.Console.WriteLine("phase(a)  = {0} rad", Complex.Phase(a).ToString(culture));
            }
            catch (System.FormatException e)
            {
                // Both malformed operands and bad format codes raise FormatException, so this one
                // handler covers both. Other exceptions are not caught here.
                System.Console.Error.WriteLine(e.Message);
                return 1;
            }
            return 0;
        }
    }
}
