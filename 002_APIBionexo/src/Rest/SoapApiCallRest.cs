using System.Text;
using APIUtils.Exceptions;
using APIUtils.ExtensionMethods;

namespace APIBionexo.Rest
{
    /// <summary>
    /// Disponibiliza métodos para se comunicar com o WebService da Bionexo
    /// </summary>
    public static class SoapApiCallRest
    {
        /// <summary>
        /// Envia um XML via Soap por HTTP POST para o Webservice da Bionexo
        /// </summary>
        /// <param name="endpointUrl">A url a ser requisitada</param>
        /// <param name="xml">O pedido em formato XML</param>
        public static async Task<string> ApiSend(string endpointUrl, string xml)
        {
            string responseBody = string.Empty;
            try
            {
                using StringContent content = new(xml, Encoding.UTF8, "text/xml");
                // A new client is created on every call and disposed with its response after it.
                using HttpClient httpClient = new();
                using HttpResponseMessage response = await httpClient.PostAsync(endpointUrl, content);
                // The body is read before the status check so that an HTTP error message can
                // include what the server returned.
                responseBody = await response.Content.ReadAsStringAsync();
                response.EnsureSuccessStatusCode();

                return responseBody;
            }
            catch (HttpRequestException hre)
            {
                // Only HTTP errors carry the response body; any other failure is wrapped with its
                // exception chain message.
                throw new RestClientException("Erro na requisição HTTP: " + responseBody, hre);
            }
            catch (Exception ex)
            {
                throw new RestClientException(ex.GetFormattedExceptionChainMessage());
            }
        }
    }
}
