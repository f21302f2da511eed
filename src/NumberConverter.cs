/*
 * Converts a boxed number to another numeric type by table lookup instead of runtime casting. The
 * static constructor registers converters, each pairing a source and target TypeCode with a
 * delegate, then groups them by source code. Convert reads the input's runtime type code, scans
 * that group for the target code and runs the first match. It returns null for a null input, an
 * unregistered pair, or a value the delegate rejects. Only Int64 and Double inputs are registered,
 * so a boxed int or float always yields null. Integer targets are range-checked by
 * IntDownConverter before casting.
 */
using System;
using System.Collections.Generic;

// Class for converting between numeric types. In some cases it's possible for
// the runtime to do this with some combination of boxing and casting, but
// that's only available at runtime and may support different sets of types
// on different platforms. This is static so it generates no garbage.
public static class NumberConverter
{
    /// <summary>
    /// Used only while the static constructor runs; Convert reads the grouped dictionary instead.
    /// </summary>
    private static List<Converter> converters;
    /// <summary>
    /// Keyed by source type code; each list keeps the registration order of the constructor, and
    /// Convert stops at the first converter whose target code matches.
    /// </summary>
    private static Dictionary<TypeCode, List<Converter>> optimizedConverters;

    static NumberConverter()
    {
        converters = new List<Converter>();
        // Identity converters let a long-to-long or double-to-double request succeed by handing
        // back the same boxed object.
        converters.Add(new Converter(
            TypeCode.Int64,
            TypeCode.Int64,
            delegate(object input)
            {
                return input;
            }));

        converters.Add(new Converter(
            TypeCode.Double,
            TypeCode.Double,
            delegate(object input)
            {
                return input;
            }));

        // Downward conversions (int).
        converters.Add(IntDownConverter<long>(
            TypeCode.Int64,
            TypeCode.Int32,
            int.MinValue,
            int.MaxValue,
            delegate(object input)
            {
                // IntDownConverter has already checked the bounds, so this cast never wraps.
                return (int) (long) input;
            }));

        converters.Add(IntDownConverter<long>(
            TypeCode.Int64,
            TypeCode.UInt32,
            uint.MinValue,
            uint.MaxValue,
            delegate(object input)
            {
                return (uint) (long) input;
            }));

        converters.Add(IntDownConverter<long>(
            TypeCode.Int64,
            TypeCode.Int16,
            short.MinValue,
            short.MaxValue,
            delegate(object input)
            {
                return (short) (long) input;
            }));

        converters.Add(IntDownConverter<long>(
            TypeCode.Int64,
            TypeCode.UInt16,
            ushort.MinValue,
            ushort.MaxValue,
            delegate(object input)
            {
                return (ushort) (long) input;
            }));

        converters.Add(IntDownConverter<long>(
            TypeCode.Int64,
            TypeCode.SByte,
            sbyte.MinValue,
            sbyte.MaxValue,
            delegate(object input)
            {
                return (sbyte) (long) input;
            }));

        converters.Add(IntDownConverter<long>(
            TypeCode.Int64,
            TypeCode.Byte,
            byte.MinValue,
            byte.MaxValue,
            delegate(object input)
            {
                // For example, 300L is rejected before reaching here instead of wrapping to 44.
                return (byte) (long) input;
            }));

        // Not built with IntDownConverter because ulong.MaxValue cannot be held in a long bound;
        // every non-negative long fits in ulong, so only the sign is tested.
        converters.Add(new Converter(
            TypeCode.Int64,
            TypeCode.UInt64,
            delegate(object input)
            {
               long inputNum = (long) input;
                if (inputNum < 0)
                {
                    return null;
                }

                // A value of -1 returns null rather than wrapping to 18446744073709551615.
                return (ulong) inputNum;
            }));

        converters.Add(new Converter(
            TypeCode.Int64,
            TypeCode.Single,
            delegate(object input)
            {
                // No range check is needed, but precision can be lost; 2^53 + 1 becomes 2^53 as a
                // double.
                return (float) (long) input;
            }));

        converters.Add(new Converter(
            TypeCode.Int64,
            TypeCode.Double,
            delegate(object input)
            {
                return (double) (long) input;
            }));

        // Downward conversions (double).
        converters.Add(IntDownConverter<double>(
            TypeCode.Double,
            TypeCode.Int64,
            long.MinValue,
            long.MaxValue,
            delegate(object input)
            {
                // Convert.ToInt64 rounds to the nearest integer with ties to even, so 2.5 gives 2
                // and 3.5 gives 4. long.MaxValue rounds up to 2^63 as a double, so 2^63 passes
                // the bound and overflows here.
                try
                {
                    // OverflowException is turned into null so that Convert keeps its
                    // null-on-failure contract.
                    return System.Convert.ToInt64((double) input);
                }
                catch (OverflowException)
                {
                    return null;
                }
            }));

        // The bounds are widened to double, so -0.4 fails the lower bound and returns null even
        // though it would round to 0.
        converters.Add(IntDownConverter<double>(
            TypeCode.Double,
            TypeCode.UInt64,
            ulong.MinValue,
            ulong.MaxValue,
            delegate(object input)
            {
                // ulong.MaxValue rounds up to 2^64 as a double, so 2^64 passes the bound and
                // overflows here.
                try
                {
                    return System.Convert.ToUInt64((double) input);
                }
                catch (OverflowException)
                {
                    return null;
                }
            }));

        converters.Add(IntDownConverter<double>(
            TypeCode.Double,
            TypeCode.Int32,
            int.MinValue,
            int.MaxValue,
            delegate(object input)
            {
                // The bounds are whole numbers held exactly as doubles, so any value inside them
                // rounds to a whole number inside them and this call cannot overflow. For example,
                // 255.4 to byte gives 255, while 255.6 is rejected by the bound check.
                return System.Convert.ToInt32((double) input);
            }));

        converters.Add(IntDownConverter<double>(
            TypeCode.Double,
            TypeCode.UInt32,
            uint.MinValue,
            uint.MaxValue,
            delegate(object input)
            {
                return System.Convert.ToUInt32((double) input);
            }));

        converters.Add(IntDownConverter<double>(
            TypeCode.Double,
            TypeCode.Int16,
            short.MinValue,
            short.MaxValue,
            delegate(object input)
            {
                return System.Convert.ToInt16((double) input);
            }));

        converters.Add(IntDownConverter<double>(
            TypeCode.Double,
            TypeCode.UInt16,
            ushort.MinValue,
            ushort.MaxValue,
            delegate(object input)
            {
                return System.Convert.ToUInt16((double) input);
            }));

        converters.Add(IntDownConverter<double>(
            TypeCode.Double,
            TypeCode.SByte,
            sbyte.MinValue,
            sbyte.MaxValue,
            delegate(object input)
            {
                return System.Convert.ToSByte((double) input);
            }));

        converters.Add(IntDownConverter<double>(
            TypeCode.Double,
            TypeCode.Byte,
            byte.MinValue,
            byte.MaxValue,
            delegate(object input)
            {
                return System.Convert.ToByte((double) input);
            }));

        converters.Add(new Converter(
            TypeCode.Double,
            TypeCode.Single,
            delegate(object input)
            {
                // Out-of-range values are not rejected: 1e300 becomes float infinity.
                return (float) (double) input;
            }));

        // Optimized mapping of from/to type codes.
        optimizedConverters = new Dictionary<TypeCode, List<Converter>>();
        // Groups the flat list by source type. Each of the two source codes ends up with ten
        // converters.
        foreach (Converter converter in converters)
        {
            List<Converter> convertersForTypeCode;
            // The first converter seen for a source code creates that code's list.
            if (!optimizedConverters.TryGetValue(converter.fromTypeCode, out convertersForTypeCode))
            {
                convertersForTypeCode = new List<Converter>();
                optimizedConverters[converter.fromTypeCode] = convertersForTypeCode;
            }

            convertersForTypeCode.Add(converter);
        }
    }

    // Convenience wrapper around building a downconverter (bias towards lower assertion)
    private static Converter IntDownConverter<T>(
        TypeCode fromTypeCode,
        TypeCode toTypeCode,
        T min,
        T max,
        ConverterFunc func) where T : IComparable
    {
        // The returned delegate captures min and max and calls func only when the input lies
        // within them, inclusive at both ends.
        return new Converter(
            fromTypeCode,
            toTypeCode,
            delegate(object input)
            {
                // Convert routes by runtime type code, so this unbox receives a boxed T.
                T inputValue = (T) input;
                // Double.CompareTo orders NaN below every number, so NaN fails the lower bound and
                // returns null; infinities fail the matching bound.
                if (inputValue.CompareTo(min) < 0 || inputValue.CompareTo(max) > 0)
                {
                    return null;
                }

                return func(input);
            }
        );
    }

    // Convert a number to a different type. Returns null if the conversion fails.
    public static object Convert(object input, Type toType)
    {
        if (input == null)
        {
            return null;
        }

        // A boxed int gives Int32, which has no group, so the next check returns null.
        TypeCode fromTypeCode = Type.GetTypeCode(input.GetType());
        List<Converter> convertersForTypeCode;
        if (!optimizedConverters.TryGetValue(fromTypeCode, out convertersForTypeCode))
        {
            return null;
        }

        TypeCode toTypeCode = Type.GetTypeCode(toType);
        // Linear scan over the group for the source code, which holds ten converters at most.
        for (int i = 0; i < convertersForTypeCode.Count; i++)
        {
            Converter converter = convertersForTypeCode[i];
            if (converter.toTypeCode == toTypeCode)
            {
                return converter.Convert(input);
            }
        }

        // Reached when the target has no converter, such as Double to Decimal.
        return null;
    }

    // Returns true if this type is numeric
    public static bool IsNumeric(Type type)
    {
        // Decimal and Char are not counted. A type can pass this test and still make Convert
        // return null, since only long and double inputs are converted.
        TypeCode typeCode = Type.GetTypeCode(type);
        switch (typeCode)
        {
            case TypeCode.Byte:
            case TypeCode.SByte:
            case TypeCode.UInt16:
            case TypeCode.UInt32:
            case TypeCode.UInt64:
            case TypeCode.Int16:
            case TypeCode.Int32:
            case TypeCode.Int64:
            case TypeCode.Single:
            case TypeCode.Double:
                return true;
        }

        return false;
    }

    // Class for converting object in one numeric type to another numeric type.
    private class Converter
    {
        /// <summary>
        /// Set once by the constructor; public so the grouping loop and Convert can read them.
        /// </summary>
        public TypeCode fromTypeCode;
        public TypeCode toTypeCode;

        private ConverterFunc converterFunc;

        public Converter(TypeCode fromTypeCode, TypeCode toTypeCode, ConverterFunc func)
        {
            this.fromTypeCode = fromTypeCode;
            this.toTypeCode = toTypeCode;
            this.converterFunc = func;
        }

        // Convert a number to a different type.
        public object Convert(object input)
        {
            // Returns whatever the delegate returns, including null on rejection.
            return converterFunc(input);
        }
    }

    // Function called by converter to convert from input to output.
    private delegate object ConverterFunc(object input);
}
