/*
 * Updates the Bionexo status stored on Cop rows, found either by serie and number or by the pdc
 * value, and tells whether an import may start. Every update reads the row, sets CopBionexoStatus
 * and commits at once. A row that is not found is left alone without error.
 */
using APIBionexo.Database.Repositories.Interface;
using APIBionexo.Exceptions;
using APIBionexo.ModelXml.Envio;
using APIBionexo.Properties;
using APIBionexo.Service.Interface;
using APIBionexo.Util;

namespace APIBionexo.Service
{
    /// <inheritdoc cref="IStatusService" />
    public class StatusService(ICopRepository copRepository) : IStatusService
    {
        /// <inheritdoc />
        public async Task AtualizaStatusCopByPedido(Pedido dados, string status)
        {
            // Requisicao "12.345" gives serie 12 and number 345. A missing header throws
            // XmlBionexoException.
            string[]? idParts = dados.Cabecalho?.Requisicao.Split('.');
            if (idParts == null)
            {
                throw new XmlBionexoException(Resources.SemItensParaImportar);
            }
            int serie = int.Parse(idParts[0].Trim());
            int num = int.Parse(idParts[1].Trim());
            await AtualizaStatusCopByKey(serie, num, status);
        }

        /// <inheritdoc />
        public async Task AtualizaByPdc(string? pdc, string status)
        {
            // An empty pdc, as when no id was given, makes this a no-op.
            if (string.IsNullOrEmpty(pdc))
            {
                return;
            }
            Database.Models.Cop? cop = await copRepository.GetByPdc(pdc);
            if (cop != null)
            {
                await AtualizaStatusCopByKey(cop.CopSerie, cop.CopNum, status);
            }
        }

        /// <inheritdoc />
        public async Task AtualizaStatusCopByKey(int serie, int numero, string status)
        {
            Database.Models.Cop? cop = await copRepository.GetByKey(serie, numero);
            if (cop != null)
            {
                cop.CopBionexoStatus = status;
                copRepository.Update(cop);
                await copRepository.Commit();
            }
        }

		/// <inheritdoc />
		public async Task<bool> RealizaImportacao(string pdc)
		{
            Database.Models.Cop? cop = await copRepository.GetByPdc(pdc);
		    if (cop != null)
		    {
                // Only a known Cop that is not already being fetched or processed may import. Any
                // other stored status, error and success included, returns true.
                if (cop.CopBionexoStatus == EnumBionexo.StatusImportacaoProcessando || cop.CopBionexoStatus == EnumBionexo.StatusImportacaoBuscandoRequisicaoApi)
		        {
					return false;
				}
				return true;
			}
			return false;
		}
	}
}
