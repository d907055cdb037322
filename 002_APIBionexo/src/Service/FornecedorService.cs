/*
 * Finds or creates the supplier company for a quoted supplier and stores its minimum billing
 * amount. AtualizaFaturamentoMinimoFornecedor looks up the Emp row by the CNPJ with its formatting
 * stripped, falls back to CriarFornecedor, then updates the linked Fne row and returns its code.
 * CriarFornecedor writes the Fne row first and commits it, then writes the Emp row that points to
 * it through EmpFneCod.
 */
using APIBionexo.Database.Models;
using APIBionexo.Database.Repositories.Interface;
using APIBionexo.Model;
using APIBionexo.ModelXml.Retorno;
using APIBionexo.Service.Interface;
using APIBionexo.Util;
using APIUtils.Constants;
using APIUtils.Database.Smart.Repository;

namespace APIBionexo.Service
{
    /// <inheritdoc cref="IFornecedorBionexoService" />
    public class FornecedorService(IFneRepository fneRepository, IEmpRepository empRepository, ICntRepository cntRepository) : IFornecedorBionexoService
    {
        /// <inheritdoc />
        public async Task<string> AtualizaFaturamentoMinimoFornecedor(BionexoResponse? response, string infoPedido, Fornecedor fornecedor)
        {
            string cnpj = RemoveCaracteres(fornecedor.CNPJ);
            Emp? emp = await empRepository.GetByCnpj(cnpj);
            // This only runs when no Emp matches the cleaned CNPJ. A null result here means the
            // supplier had no Razao_Social, so nothing was created.
            emp ??= await CriarFornecedor(fornecedor, cnpj);
            if (emp == null)
            {
                response?.Obs.Add(infoPedido + ": Razão Social do fornecedor não informada.");
                // An empty code tells the caller that no supplier exists. The reason is left in
                // response.Obs when a response was passed.
                return string.Empty;
            }
            decimal faturamentoMinimo = decimal.Parse(fornecedor.FaturamentoMinimo);
            if (faturamentoMinimo > 0)
            {
                // The text value is divided by 10000 before saving, so "1500000" is stored as 150.
                // Zero or negative values skip the update and leave the stored minimum as it was.
                faturamentoMinimo /= 10000;
                Fne? fne = await fneRepository.BuscaFneByKey(emp.EmpFneCod);
                if (fne != null)
                {
                    fne.FneFaturaMin = faturamentoMinimo;
                    fneRepository.Update(fne);
                    await fneRepository.Commit();
                }
            }
            return emp.EmpFneCod ?? "";
        }

        private async Task<Emp?> CriarFornecedor(Fornecedor fornecedor, string cnpj)
        {
            if (string.IsNullOrEmpty(fornecedor.Razao_Social))
            {
                return null;
            }
            fornecedor.Razao_Social = fornecedor.Razao_Social.ToUpper();
            // Both counters are drawn before any insert. The Fne code is the counter value after
            // "FB", so 42 gives "FB42".
            int idFne = await cntRepository.GenerateNext("FNE", 0);
            int idEmp = await cntRepository.GenerateNext("EMP", 0);
            string fneCodStr = $"FB{idFne}";
            Fne fne = new()
            {
                FneCod = fneCodStr,
                FneNomeFantasia = fornecedor.Razao_Social,
                FneStatus = "A",
                FneTipo = "FO",
                FneDelLogica = BooleanChar.False
            };
            fneRepository.Add(fne);
            await fneRepository.Commit();

            Emp emp = new()
            {
                EmpCod = idEmp,
                EmpNomeFantasia = fornecedor.Razao_Social,
                EmpRazSoc = fornecedor.Razao_Social,
                EmpFneCod = fneCodStr,
                EmpCgc = cnpj,
                EmpStatus = "A",
                EmpFisJur = "J",
                EmpObs = "IMPORTADO PELO BIONEXO"
            };
            empRepository.Add(emp);
            await empRepository.Commit();
            return emp;
        }

        private static string RemoveCaracteres(string input)
        {
            if (string.IsNullOrEmpty(input))
            {
                return string.Empty;
            }
            return RegexUtils.CleanInput(input);
        }
    }
}
