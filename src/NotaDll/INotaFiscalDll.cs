/*
 * Declares an internal contract whose members take their inputs as strings, string arrays or
 * integers and hand back a string. The exceptions are four members that return only a bool.
 */
namespace NotaDll
{
	internal interface INotaFiscalDll
	{
		string AssinarArquivoXML(string arquivo, string tag);

		/// <summary>
		/// Every group of fields comes as a one-dimensional string array, except itens, which is
		/// two-dimensional; gravar is the only flag.
		/// </summary>
		string GeraNFe(string[] ide, string[] emit, string[] dest, string[,] itens, string[] total, string[] transp, string[] cobr, string[] pag, string[] infAdic, string[] config, bool gravar);

		string GeraDPEC(string arquivo);

		string GerarLote(string arquivo, int numeroLote);

		string NfeCancelamento(string chave, string protocolo, string justificativa);

		string NfeConsulta(string chave);

		string DPECConsulta(string chave);

		bool ImpCCe(string arquivo, string destino, int opcao);

		/// <summary>
		/// Like ImpCCe, NFeDPEC and ValidaAssinaturaDigital, this returns a bool rather than a
		/// string.
		/// </summary>
		bool NFeDanfe(string arquivo, string destino, int opcao, bool visualizar);

		bool NFeDPEC(string arquivo, string destino, int opcao, bool visualizar, string registro);

		string NfeRecepcao(string lote);

		string NfeAutorizacao(string lote);

		string RecepcaoDPEC(string arquivo);

		string NfeRetAutorizacao(string recibo);

		string NfeStatusServico();

		string NfeInutilizacao(string serie, string numeroInicial, string numeroFinal, string justificativa);

		string ValidarArquivoXML(string arquivo, string esquema, bool assinado);

		string DistribuicaoNFe(string chave);

		string EnviaEmail(string destinatario, string assunto, string mensagem, string anexo);

		string NfeConsultaCadastro(string uf, string documento);

		string DataCertificado();

		bool ValidaAssinaturaDigital(string arquivo);

		string VersaoDLL();
	}
}
