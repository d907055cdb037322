/*
 * Helpers that scale decimals to integers, cut strings, compute age from a birth date and check
 * inclusive date ranges.
 */
namespace APIUtils.ExtensionMethods;

public static class CommonExtensions
{
    public static int DecimalToInt(this decimal valor, int decimais)
    {
        // With 2 decimals the factor is 100, so 12.345 becomes 1234.5, which Convert.ToInt32
        // rounds to even, giving 1234.
        var fator = Convert.ToInt32("1".PadRight(decimais + 1, '0'));
        return Convert.ToInt32(valor * fator);
    }

    public static string Truncate(this string valor, int tamanho)
    {
        return valor.Length > tamanho ? valor[..tamanho] : valor;
    }

    public static int CalcularIdade(this DateTime? birthDate)
    {
        if (birthDate == null)
        {
            return 0;
        }

        var today = DateTime.Today;
        var age = today.Year - birthDate.Value.Year;

        // One year less when this year's birthday has not come yet.
        if (birthDate.Value.Date > today.AddYears(-age))
        {
            age--;
        }

        return age;
    }

    public static bool IsBetween(this DateTime data, DateTime inicio, DateTime fim)
    {
        return data >= inicio && data <= fim;
    }
}
