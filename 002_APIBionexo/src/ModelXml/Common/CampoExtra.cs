/*
 * Name and value pair, shared by the outgoing and the returned XML models.
 */
namespace APIBionexo.ModelXml.Common
{
    public class CampoExtra
    {
        public string? Nome { get; set; }
        public string? Valor { get; set; }
    }
}
