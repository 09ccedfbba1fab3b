/* Stand-in for ass.dll, the native licence check that util.Autentica calls (ValidaLicenca).
   The real licence library is not available here. This stand-in ALWAYS refuses: it answers
   false for every key, date and holder, so the licence check of the library stays in force. */
int ValidaLicenca(int versao, const char *chave, const char *data, const char *tok, const char *id)
{
    (void)versao; (void)chave; (void)data; (void)tok; (void)id;
    return 0;
}
