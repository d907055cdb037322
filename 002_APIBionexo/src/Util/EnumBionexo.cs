/*
 * Holds codes for the Bionexo connection environment, for request status and for import status.
 */
namespace APIBionexo.Util
{
    public class EnumBionexo
    {
        public enum Conexao
        {
            Homologacao = 1,
            Producao = 2
        }

        /// <summary>
        /// Negative values signal errors, and zero means no new quotations.
        /// </summary>
        public enum Status
        {
            ErroProcessamento = -1,

            ErroRetorno = -2,

            SemNovasCotacoes = 0
        }

        /// <summary>
        /// Import statuses are string constants, not enum members.
        /// </summary>
        public const string StatusImportacaoEnviado = "1";
        public const string StatusImportacaoBuscandoRequisicaoApi = "3";
        public const string StatusImportacaoProcessando = "4";
        public const string StatusImportacaoSemItens = "5";
        public const string StatusImportacaoSucesso = "6";
        public const string StatusImportacaoErro = "7";
    }
}
