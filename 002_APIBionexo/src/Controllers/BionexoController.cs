/*
 * Exposes two POST endpoints that pass a company id and request data to IPreparaParametrosService
 * and wrap its result in an ApiResponse. EnviarColeta reads a Pedido from an XML body.
 * ReceberColeta reads two query strings. Both map errors the same way: six listed exception types
 * become BadRequest, and anything else goes to UnexpectedError.
 */
using APIBionexo.ModelXml.Envio;
using APIBionexo.Service.Interface;
using APIUtils.Controllers;
using APIUtils.Rest;
using Microsoft.AspNetCore.Http.HttpResults;
using Microsoft.AspNetCore.Mvc;
using APIBionexo.Exceptions;

namespace APIBionexo.Controllers;

[ApiController]
[Route("api/v1/Bionexo")]
public class BionexoController : BaseController
{
    /// <summary>
    /// Injected service that does all the work; the controller only picks which ApiResponse helper
    /// to use based on how the call ends.
    /// </summary>
    private readonly IPreparaParametrosService _bionexoService;

    public BionexoController(IHttpContextAccessor httpContextAccessor, IPreparaParametrosService bionexoService)
        : base(httpContextAccessor)
    {
        _bionexoService = bionexoService;
    }

    /// <summary>
    /// With Consumes set to application/xml, the Pedido parameter is bound from an XML request
    /// body, while idEmpresa comes from the query string.
    /// </summary>
    [HttpPost]
    [Route("EnvioColeta")]
    [Consumes("application/xml")]
    [EndpointSummary("Envia coleta")]
    [EndpointDescription("Envia coleta em estrutura SOAP para API da Bionexo")]
    [ProducesResponseType(typeof(ApiResponse), 200, "application/json")]
    [ProducesResponseType(typeof(ApiResponse), 400, "application/json")]
    [ProducesResponseType(typeof(ApiResponse), 500, "application/json")]
    public async Task<ApiResponse> EnviarColeta([FromQuery] string idEmpresa, Pedido dados)
    {
        // Catch clauses are tried in order, so the general Exception clause must stay last; C#
        // rejects a catch-all placed before more specific ones.
        try
        {
            return Success(await _bionexoService.EnviaPedidoCotacao(idEmpresa, dados));
        }
        catch (XmlBionexoException e)
        {
            return BadRequest(e);
        }
        catch (HttpRequestException e)
        {
            return BadRequest(e);
        }
        catch (SendException e)
        {
            return BadRequest(e);
        }
        catch (InvalidOperationException e)
        {
            return BadRequest(e);
        }
        catch (BionexoSqlException e)
        {
            return BadRequest(e);
        }
        catch (EmpresaBionexoException e)
        {
            return BadRequest(e);
        }
        catch (Exception e)
        {
            return this.UnexpectedError(e);
        }
    }

    /// <summary>
    /// There is no body here: idEmpresa and id both come from the query string, and the service
    /// result is handed to Success unchanged.
    /// </summary>
    [HttpPost]
    [Route("RecebimentoColeta")]
    [EndpointSummary("Recebimento Orvalis")]
    [EndpointDescription("Recebimento de coleta específica em estrutura SOAP retornados através da API da Bionexo.")]
    [ProducesResponseType(typeof(ApiResponse), 200, "application/json")]
    [ProducesResponseType(typeof(ApiResponse), 400, "application/json")]
    [ProducesResponseType(typeof(ApiResponse), 500, "application/json")]
    public async Task<ApiResponse> ReceberColeta([FromQuery] string idEmpresa, [FromQuery] string id)
    {
        try
        {
            return Success(await _bionexoService.RecebeRetornoBionexo(idEmpresa, id));
        }
        catch (XmlBionexoException e)
        {
            return BadRequest(e);
        }
        catch (HttpRequestException e)
        {
            return BadRequest(e);
        }
        catch (SendException e)
        {
            return BadRequest(e);
        }
        catch (InvalidOperationException e)
        {
            return BadRequest(e);
        }
        catch (BionexoSqlException e)
        {
            return BadRequest(e);
        }
        catch (EmpresaBionexoException e)
        {
            return BadRequest(e);
        }
        catch (Exception e)
        {
            return this.UnexpectedError(e);
        }
    }
}
