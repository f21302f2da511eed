/*
 * Converts strings and indexes to enum values. When the input does not match, it falls back to the
 * first value in GetValues order.
 */
using System;

public static class EnumUtil
{

    public static bool TryParse<TEnum>(string stringValue, out TEnum parsedValue)
    {
        if (!Enum.IsDefined(typeof(TEnum), stringValue))
        {
            parsedValue = EnumUtil.GetAnyValue<TEnum>();
            return false;
        }

        parsedValue = (TEnum)Enum.Parse(typeof(TEnum), stringValue);
        return true;
    }

    public static TEnum GetAnyValue<TEnum>()
    {
        Array values = Enum.GetValues(typeof(TEnum));
        return (TEnum)values.GetValue(0);
    }
	
	public static TEnum GetEnumFor<TEnum>(int intVal)
	{
        Array values = Enum.GetValues(typeof(TEnum));
        // The int is a position in the GetValues array, not the enum's numeric value. Negative or
        // out-of-range positions give element 0.
        if(intVal >= 0 && values.Length > intVal)
        	return (TEnum)values.GetValue(intVal);
        	
        return (TEnum)values.GetValue(0);
	}

}
