/*
 * Reads the Bionexo web service settings from the COMPRAS section of the ini settings. The URL,
 * user and password are required and throw IniException when they are missing or empty. The
 * operation and purchase-order flags fall back to defaults instead.
 */
using APIBionexo.Exceptions;
using APIBionexo.Properties;
using APIBionexo.Service.Interface;
using APIBionexo.Util;
using APIUtils.Settings;

namespace APIBionexo.Service
{
    /// <inheritdoc cref="IIniBionexoService" />
    public class IniBionexoService(IIniService iniService) : IIniBionexoService
    {
        private const string sessao = "COMPRAS";

        private async Task<int> GetAmbiente()
        {
            return await iniService.FindIntBySectionAndKey(sessao, "BIOAMB", (int)EnumBionexo.Conexao.Homologacao);
        }

        /// <inheritdoc />
        public async Task<string> GetUrlWs()
        {
            string iniWs = "BIOWSHOM";
            // The environment setting defaults to Homologacao when absent. Only the Producao value
            // switches to the BIOWSPRO key; every other value reads BIOWSHOM.
            int ambienteWs = await GetAmbiente();
            if (ambienteWs == (int)EnumBionexo.Conexao.Producao)
            {
                iniWs = "BIOWSPRO";
            }
            string? urlWs = await iniService.FindBySectionAndKey(sessao, iniWs, "");
            // An absent key is read with an empty default, so a missing key and an empty value
            // both end in the exception.
            return string.IsNullOrEmpty(urlWs) ? throw new IniException(Resources.IniUrlWsNaoEncontrado) : urlWs;
        }

        /// <inheritdoc />
        public async Task<string> GetUsrWs()
        {
            string? usrWs = await iniService.FindBySectionAndKey(sessao, "BNEXOUSER", "");
            return string.IsNullOrEmpty(usrWs) ? throw new IniException(Resources.IniUsuarioWsNaoEncontrado) : usrWs;
        }

        /// <inheritdoc />
        public async Task<string> GetPwdUrsWs()
        {
            string? pwdWs = await iniService.FindBySectionAndKey(sessao, "BNEXOPWD", "");
            return string.IsNullOrEmpty(pwdWs) ? throw new IniException(Resources.IniSenhaWsNaoEncontrado) : pwdWs;
        }

        /// <inheritdoc />
        public async Task<string> GetOperacao()
        {
            // This defaults to "WASE", one of the two operations that SendReceiveService.SendToWs
            // accepts.
            return await iniService.FindBySectionAndKey(sessao, "BIO_OP_WA", "WASE");
        }

        /// <inheritdoc />
        public async Task<string> GetOrdemCompra()
        {
            // This defaults to "N" when the key is missing.
            return await iniService.FindBySectionAndKey(sessao, "BIO_COMPRA", "N");
        }
    }
}
