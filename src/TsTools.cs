/*
 * Formats amounts with comma group separators and no decimals under the invariant culture, so the
 * device locale never changes the text.
 */
using System.Globalization;

public static class TsTools
{
    // 25000 gives "$25,000".
    public static string MoneyStr(float amount)
    {
        return "$" + amount.ToString("N0", CultureInfo.InvariantCulture);
    }

    // 1234 gives "1,234".
    public static string NumberStr(long number)
    {
        return number.ToString("N0", CultureInfo.InvariantCulture);
    }
}
