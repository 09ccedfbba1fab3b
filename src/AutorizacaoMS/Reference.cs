namespace nfec.AutorizacaoMS
{
    using System.Runtime.Remoting.Messaging;
    using System.Web.Services;
    using System.Web.Services.Description;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3056.0")]
    public delegate void nfeAutorizacaoLoteCompletedEventHandler(object sender, nfeAutorizacaoLoteCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3056.0")]
    public delegate void nfeAutorizacaoLoteZIPCompletedEventHandler(object sender, nfeAutorizacaoLoteZIPCompletedEventArgs e);
}
