/*
 * Drives a PowerBuilder COM object through late-bound calls. Add passes parameters one at a time:
 * the method name, then the model's flattened dictionary, then request data. invoke then runs the
 * user object from the library, and Get reads named results back. After the call, objRet must read
 * as true or false, and false raises the text of erro as PowerBuilderInteropException.
 */
using System.Reflection;

using APIUtils.Exceptions;
using APIUtils.Rest;

namespace APIUtils.Interop;

/// <summary>
/// Encapsula COM object de invocação de funções do PowerBuilder.
/// </summary>
public sealed class PowerBuilder
{
    /// <summary>
	/// Cria uma nova instância de PowerBuilder.
	/// </summary>
	/// <param name="userObject">Nome do User Object.</param>
	public PowerBuilder(string userObject)
	{
        UserObject = userObject;
        COMObjectName = "webservices11.ucom_invoke_function";
        Library = "webservices.pbd";
	}

    public void Invoke(string method, BaseModel model, RequestContext? context)
    {
        ArgumentNullException.ThrowIfNull(model);
        SetMethod(method);
        AddParameterObject(model.ToDictionary());
        Invoke(context);
    }

    public string GetResultString(string varname)
    {
        return InvokeMember("Get", varname).ToString()!;
    }

    public int GetResultInt(string varname)
    {
        // int.Parse throws FormatException for non-numeric text; Convert.ToDecimal below parses
        // with the current culture.
        return int.Parse(GetResultString(varname).Trim());
    }

    public decimal GetResultDecimal(string varname)
    {
        return Convert.ToDecimal(GetResultString(varname).Trim());
    }

    public bool Success()
    {
        var str = GetResultString("objRet").Trim();
        // Parsing ignores case, so "True" and "false" both work; any other text, empty included,
        // throws instead of counting as failure.
        if (bool.TryParse(str, out var success))
        {
            return success;
        }

        throw new PowerBuilderInteropException($"PowerBuilder retornou um valor diferente de true ou false. Valor retornado: {str}");
    }

    public bool HasError() => !Success();

    private string GetError()
    {
        return GetResultString("erro");
    }

    private void Invoke(RequestContext? context)
    {
        // Request values go after the model's parameters, and a null one is sent as an empty
        // string.
        if (context is not null)
        {
            AddParameter("Ip", context.IpAddress ?? "");
            AddParameter("Token", context.XAuthToken ?? "");
            AddParameter("Integracao", context.Integracao ?? "");
        }

        InvokeMember("invoke", [UserObject, Library]);

        if (HasError())
        {
            throw new PowerBuilderInteropException(GetError());
        }
    }

    private void AddParameterObject(IDictionary<string, object> dict)
    {
        foreach (var item in dict)
        {
            InvokeMember("Add", [item.Key, item.Value]);
        }
    }

    private void SetMethod(string method)
    {
        AddParameter("metodo", method);
    }

    private void AddParameter(string key, object value)
    {
        InvokeMember("Add", [key, value]);
    }

    private object InvokeMember(string name, object arg)
    {
        return InvokeMember(name, [arg]);
    }

    private object InvokeMember(string name, object[] args)
    {
        try
        {
            // Every COM call goes through here, so any failure, including a ProgID that is not
            // registered, surfaces as PowerBuilderInteropException carrying only the message.
            return COMObjectType.InvokeMember(
                    name,
                    BindingFlags.InvokeMethod,
                    null,
                    COMObject,
                    args
                )!;
        }
        catch (Exception ex)
        {
            throw new PowerBuilderInteropException(ex.Message);
        }
    }

    private Type COMObjectType { get => Type.GetTypeFromProgID(COMObjectName)!; }
    private object? comObjectSingleton = null;
    private object COMObject
    {
        get
        {
            // Created on first use and reused afterwards, so Add, invoke and Get on one wrapper
            // all reach the same COM instance.
            comObjectSingleton ??= Activator.CreateInstance(COMObjectType)!;
            return comObjectSingleton;
        }
    }

    private readonly string UserObject;
    private readonly string COMObjectName;
    private readonly string Library;
}
