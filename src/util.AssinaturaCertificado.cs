using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Security.Cryptography.Xml;
using Microsoft.Win32;
using System.Data.OleDb;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Xml.Schema;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
namespace nfec
{
    public partial class util
    {
        //
        // Resumo:
        // Metodo que realiza a assinatura do Arquivo XML com o Certificado Digital.
        //
        // Parâmetros:
        //   pathArquivo:
        //    caminho do arquivo a ser assinado
        //
        //   noSerieCert: Numero Serial do Certificado Digital a ser usado na assinatura
        //
        //   tagUri: Tag a ser assinada digitalmente
        //
        // Retorna:
        //   Retorna a mensagem de erro quando o arquivo nao existe, senao a mensagem de resultado da assinatura
        //

        public string AssinarXML( string pathArquivo, string noSerieCert, string tagUri )
        {
            if ( !File.Exists( pathArquivo ) )
            {
                return "Não foi possivel encotrar o arquivo: " + pathArquivo;
            }

            StreamReader sr = File.OpenText( pathArquivo );
            string conteudo = sr.ReadToEnd();
            sr.Close();

            AssinaturaDigital ad = new AssinaturaDigital();
            Certificado cert = new Certificado();

            X509Certificate2 x509Cert = cert.BuscaNroSerie( noSerieCert, false,false);

            int ret = ad.Assinar( conteudo, tagUri, x509Cert );

            if ( ret == 0 )
            {
                StreamWriter saidaTXT;

                //pegar o caminh pasta
                string caminho = pathArquivo.Substring( 0, pathArquivo.LastIndexOf( "\\" ) + 1 ).Trim();

                string nomeNfe = pathArquivo.Substring( pathArquivo.LastIndexOf( "\\" ) + 1, ( pathArquivo.Length - 4 ) - ( pathArquivo.LastIndexOf( "\\" ) + 1 ) ).Trim();

                if ( File.Exists( caminho + @"Assinadas\" + nomeNfe + ".xml" ) )
                    File.Delete( caminho + @"Assinadas\" + nomeNfe + ".xml" );


                saidaTXT = File.CreateText( caminho + @"Assinadas\" + nomeNfe + ".xml" );
                saidaTXT.Write( ad.XMLStringAssinado );
                saidaTXT.Close();
                saidaTXT.Dispose();


                if ( File.Exists( caminho + @"Enviadas\" + nomeNfe + ".xml" ) )
                    File.Delete( caminho + @"Enviadas\" + nomeNfe + ".xml" );

                File.Move( pathArquivo, caminho + @"Enviadas\" + nomeNfe + ".xml" );
            }

            return ( ad.mensagemResultado );
        }

        /// <summary>
        /// Metodo que realiza a validação do arquivo XML .
        /// </summary>
        /// <param name="pathXML">caminho completo do arquivo XML a ser validado</param>
        /// <param name="pathSchema">caminho completo do arquivo de schema a ser usado na validação</param>
        /// <returns>retorna bool indicando se o arquivo passou na validação , true para passou e false para falhou ,este resultado esta gravado tambem no arquivo XML_ERRO.txt </returns>

        public bool ValidarXML( string pathXML, string pathSchema )
        {
            ret = true;

            RegistryKey myKey;
            myKey = Registry.CurrentUser.OpenSubKey( @"Software\NFe", true );

            // definindo o leitor XML com as validações do schema
            XmlValidatingReader reader = new XmlValidatingReader( new XmlTextReader( new System.IO.StreamReader( pathXML ) ) );
            reader.XmlResolver = null;

            //primeira tentativa de validar o conteudo do XML
            XmlSchemaCollection schemaCollection = new XmlSchemaCollection();

            // adicionando o XSD que sera usado na validação
            schemaCollection.Add( "http://www.portalfiscal.inf.br/nfe", pathSchema );

            // adicionando ao reader a coleção do schema
            reader.Schemas.Add( schemaCollection );

            // definindo o evento que ocorre se a validação falhar e especificando o método que sera intanciado
            reader.ValidationEventHandler += new ValidationEventHandler( reader_ValidationEventHandler );

            // iniciando o leitor de XML
            try
            {
                while ( reader.Read() )
                {
                }
            }
            finally
            {
                // fechando o xml validado
                reader.Close();
            }

            // valida a assinatura do XML
            if ( !ValidaAssinatura( pathXML, pathSchema.ToLower().IndexOf( "procinutnfe" ) > 0 ? 2 : 1 ) )
            {

                //grava no LOG que houve falha na validação da assinatura digital do XML
                string logdir = ( myKey.GetValue( "PastaExeNFe" ).ToString() == string.Empty ? Application.StartupPath : myKey.GetValue( "PastaExeNFe" ).ToString() ) + @"\XML_ERRO.TXT";
                ret = false;
                StreamWriter escritor = new StreamWriter( logdir, true );


                escritor.WriteLine( "Erro Assinatura Arquivo XML:" );
                escritor.Close();
            }
            myKey.Close();
            return ( ret );
        }

        public static bool ValidaAssinatura( string fileNFe, int tp )
        {
            XmlDocument xmlDocAssinado = new XmlDocument();
            xmlDocAssinado.PreserveWhitespace = true;
            xmlDocAssinado.Load( fileNFe );
            string tag = string.Empty;

            if ( tp == 1 ) //XML NF-e ou NF-CE ou CT-e ou MD-e
                tag = "Signature";
            else if ( tp == 2 ) //XML de Inutilização
                tag = "Signature";

            XmlNodeList nodeList = xmlDocAssinado.GetElementsByTagName( tag );
            // verificando se tem Nos na lista Signaturedo XML
            if ( nodeList.Count != 0 )
            {
                return ( validaAssinatura( nodeList ) );
            }
            else
            {
                return ( false );
            }
        }

        private static bool validaAssinatura( XmlNodeList nodeList )
        {
            //Recuperando o conteúdo do XmlElement no XmlNodeList
            XmlNodeList list = nodeList;
            string stringAssinada = list[0].OuterXml;

            XmlDocument xmlDocAssinado = new XmlDocument();
            xmlDocAssinado.PreserveWhitespace = true;
            xmlDocAssinado.LoadXml( stringAssinada );

            //Criando o objeto SignedXml sobre o documento assinado, onde a referência #Id é encontrada
            SignedXml signedXml = new SignedXml( list[0].OwnerDocument );

            //Criando a lista de assinaturas
            XmlNodeList xnList = xmlDocAssinado.GetElementsByTagName( "Signature" );
            if ( xnList.Count == 0 )
                return ( false );
            //Carregando a assinatura em signedXml
            signedXml.LoadXml( (XmlElement)xnList[0] );

            //Obtendo as informações sobre as chaves contidas na assinatura (utiliza um IEnumerator para navegação pela lista)
            IEnumerator enumerator;
            enumerator = signedXml.KeyInfo.GetEnumerator();
            enumerator.MoveNext();
            KeyInfoX509Data keyInfoData = (KeyInfoX509Data)enumerator.Current;

            //Recuperando o certificado do assinante em X509Certificate2
            X509Certificate2 x509Cert = (X509Certificate2)keyInfoData.Certificates[0];

            //Verificando a assinatura
            return ( signedXml.CheckSignature( x509Cert.PublicKey.Key ) );
        }
        //
        // Resumo:
        //   Metodo que intancia qualquer falha ocorrida durante a validação do XML e a grava no arquivo de LOG
        //
        // Parâmetros:
        //   sender: Instancia que disparou o evento
        //   e: Parametros de retorno
        //


        private static void reader_ValidationEventHandler( object sender, System.Xml.Schema.ValidationEventArgs e )
        {
            RegistryKey myKey;
            myKey = Registry.CurrentUser.OpenSubKey( @"Software\NFe", true );
            string logdir = ( myKey.GetValue( "PastaExeNFe" ).ToString() == string.Empty ? Application.StartupPath : myKey.GetValue( "PastaExeNFe" ).ToString() ) + @"\XML_ERRO.TXT";
            ret = false;
            StreamWriter escritor = new StreamWriter( logdir, true );


            escritor.WriteLine( "Mensagem: " + TirarAcentos( e.Exception.Message ) );
            escritor.WriteLine( "Posição do Erro: " + e.Exception.LinePosition.ToString() );
            escritor.WriteLine( "Linha do Erro: " + e.Exception.LineNumber.ToString() );
            escritor.Close();
            myKey.Close();
        }
    }
    public class Certificado
    {
        /// <summary>
        /// Metodo que realiza a busca do certificado digital no repositório
        ///  CurrentUser->Personnal        
        /// </summary>
        /// <param name="Nome"> Nome do Certificado a ser buscado</param>
        /// <returns> Retorna o certificado digital encontrado no repositorio , caso retorne null nehum certificado foi encontrado</returns>

        public X509Certificate2 BuscaNome( string Nome )
        {
            X509Certificate2 certif = new X509Certificate2();
            try
            {

                //O sistema operacional brasileiro reconhece somente o StoreName.My
                //O Friendly name nao é reconhecido pelo sistema
                X509Store store = new X509Store( @"MY", StoreLocation.CurrentUser );
                store.Open( OpenFlags.OpenExistingOnly );
                X509Certificate2Collection coll = store.Certificates;
                X509Certificate2Collection fcoll = coll.Find( X509FindType.FindByTimeValid, DateTime.Now, false );
                //disponiveis, procurando apenas os que tem delegação de assinatura digital
                X509Certificate2Collection dcoll = fcoll.Find( X509FindType.FindByKeyUsage, X509KeyUsageFlags.DigitalSignature, false );
                if ( Nome == "" )
                {
                    X509Certificate2Collection scoll = X509Certificate2UI.SelectFromCollection( dcoll, "Certificado(s) Digital(is) disponível(is)", "Selecione o Certificado Digital para uso no aplicativo", X509SelectionFlag.SingleSelection );
                    if ( scoll.Count == 0 )
                    {
                        certif.Reset();
                        Console.WriteLine( @"Nenhum certificado digital foi selecionado ou o certificado selecionado está com problemas.", "Certificado Digital" );
                    }
                    else
                    {
                        certif = scoll[0];
                    }
                }
                else
                {
                    X509Certificate2Collection fcollection = dcoll.Find( X509FindType.FindBySubjectDistinguishedName, Nome, false );
                    if ( fcollection.Count == 0 )
                    {
                        Console.WriteLine( @"Certificado digital NÃO encontrado! : " + Nome, "Certificado Digital" );
                        certif.Reset();
                    }
                    else
                    {
                        certif = fcollection[0];
                    }
                }
                store.Close();
                return certif;
            }
            catch ( Exception e )
            {
                Console.WriteLine( e.Message );
                return certif;
            }
        }
        //Resumo:
        //   Metodo que realiza a busca do certificado digital no repositório CurrentUser->Personnal        
        //
        //Parâmetros:
        //   NroSerie: Numero de serie do Certificado a ser buscado
        //   avisaExpira: avisa quantos dias faltam para expirar o certificado
        //   trace: exibe mensagens adicionais
        //
        //Algumas versões como 2008 as definições de leitura do repositório foram alteradas
        public X509Certificate2 BuscaNroSerie( string NroSerie, bool avisaExpira, bool trace )
        {
            X509Certificate2 certif = new X509Certificate2();
            try
            {

                //O sistema operacional brasileiro reconhece somente o StoreName.My
                //O Friendly name nao é reconhecido pelo sistema
                X509Store store = new X509Store( @"MY", StoreLocation.CurrentUser );
                store.Open( OpenFlags.OpenExistingOnly );
                X509Certificate2Collection coll = store.Certificates;
                //verificando os certificados de acordo com a data do sistema
                X509Certificate2Collection fcoll = coll.Find( X509FindType.FindByTimeValid, DateTime.Now, false );
                //disponiveis, procurando apenas os que tem delegação de assinatura digital
                X509Certificate2Collection dcoll = fcoll.Find( X509FindType.FindByKeyUsage, X509KeyUsageFlags.DigitalSignature, false );
                if ( NroSerie == "" )
                {
                    X509Certificate2Collection scoll = X509Certificate2UI.SelectFromCollection( dcoll, "Certificado(s) Digital(is) Disponível(is)", "Selecione o Certificado Digital para uso no aplicativo", X509SelectionFlag.SingleSelection );
                    if ( scoll.Count == 0 )
                    {
                        certif.Reset();
                        Console.WriteLine( @"Certificado digital NÃO encontrado! : " + NroSerie, "Certificado Digital" );

                    }
                    else
                    {
                        certif = scoll[0];
                    }
                }
                else
                {
                    X509Certificate2Collection fcollection = dcoll.Find( X509FindType.FindBySerialNumber, NroSerie, false );
                    if ( fcollection.Count == 0 )
                    {
                        certif.Reset();
                        Console.WriteLine( @"Certificado digital NÃO encontrado! : " + NroSerie, "Certificado Digital" );

                    }
                    else
                    {
                        certif = fcollection[0];
                    }
                }
                store.Close();
                //inicio da opção para avisar sobre quantos dias falta para expirar o certificado
                if ( avisaExpira )
                {
                    try
                    {
                        int alertaExpiracao = Convert.ToInt32( util.ParametroConfig( "AvisaCertExpirando", "Sim" ) );
                        if ( alertaExpiracao > 0 )
                        {
                            if ( trace )
                                MessageBox.Show( "Certificado Digital valido ate: " + certif.GetExpirationDateString() );
                            DateTime dataExpiracao = Convert.ToDateTime( certif.GetExpirationDateString().Substring( 0, 10 ) );
                            TimeSpan diasFaltantes = dataExpiracao.Subtract( DateTime.Today );
                            if ( diasFaltantes.Days < 0 )
                            {
                                MessageBox.Show( "Certificado Digital Vencido   " + certif.GetExpirationDateString() + "\nRenove urgentemente o Certificado Digital ou escolha outro certificado dentro da validade ", "Aviso", MessageBoxButtons.OK, MessageBoxIcon.Warning );
                            }
                            else
                                if ( diasFaltantes.Days <= alertaExpiracao )
                                {
                                    MessageBox.Show( "Seu certificado digital irá expirar-se em: " + diasFaltantes.Days + " dias", "Aviso", MessageBoxButtons.OK, MessageBoxIcon.Information );
                                }
                        }

                    }
                    catch ( Exception e )
                    {
                        if ( trace )
                            MessageBox.Show( e.Message, "Aviso", MessageBoxButtons.OK, MessageBoxIcon.Error );
                    }
                }
                return certif;
            }
            catch ( Exception e )
            {
                Console.WriteLine( e.Message );
                return certif;
            }
        }

    }
}
