namespace APIBionexo.Model
{
	/// <summary>
	/// Retorno da requisição Post do Bionexo
	/// </summary>
	public class BionexoResponse
	{
		/// <summary>
		/// Retorno da api, precisa de retry enquanto estiver true, porque a cotação está sendo criada na base do Bionexo
		/// </summary>
		public bool ProcessandoCotacao { get; set; }
		/// <summary>
		/// Retorno especificado no manual do Bionexo, parte do XML que precisa ser lido
		/// </summary>
		public string Retorno { get; set; } = string.Empty;
		/// <summary>
		/// Possíveis observações de retorno
		/// </summary>
		public List<string> Obs { get; set; } = [];
        /// <summary>
        /// Quando é false a plicação não precisará continuar requisitando WEG para o IPreparaParametrosService
        /// </summary>
        public bool ContinuaRequisicao { get; set; } = true;
	}
}
