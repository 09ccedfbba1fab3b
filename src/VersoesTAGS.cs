namespace nfec
{
    internal static class VersoesTAGS
    {
        // Registry key of DPECConsulta and NfeCancelamento: the nfecsharp settings key.
        internal const string RegTabela = @"Software\nfec";
    }
}
