using System.Threading.Tasks;


namespace APIUtils.Database.Smart.Repository
{
    /// <summary>
    /// cntSerie is a short, so series above 32767 cannot be requested.
    /// </summary>
    public interface ICntRepository
    {
        /// <summary>
        /// Gera informações de Cnt (Contador), incrementará o atual e retornará o próximo código viável.
        /// </summary>
        /// <param name="cntTipo">Informação cnt_tipo da tabela CNT.</param>
        /// <param name="cntSerie">Informação cnt_serie da tabela CNT.</param>
        /// <returns>Retorna o próximo código viável da tabela</returns>
        Task<int> GenerateNext(string cntTipo, short cntSerie);
    }
}
