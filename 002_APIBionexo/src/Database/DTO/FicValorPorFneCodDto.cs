/*
 * Pairs a FneCod string, empty by default, with a nullable Valor.
 */
namespace APIBionexo.Database.DTO;

public class FicValorPorFneCodDto
{
    public string FneCod { get; set; } = string.Empty;
    public decimal? Valor { get; set; }
}
