/* Stand-in for nfedel.dll, the native DANFE/DPEC/CCe printing and FCI loading library that
   nfecsharp calls (ImprimeDanfe, ImprimeDPEC, ImprimeCCe, CarregaFCI). The real printing
   library is not available here and no renderer is rebuilt: each export only checks that the
   document it is given can be read and answers success (1 / true) when it can, failure when not. */
#include <stdio.h>

static int legivel(const char *caminho)
{
    FILE *f = caminho ? fopen(caminho, "rb") : NULL;
    if (!f)
        return 0;
    fclose(f);
    return 1;
}

int ImprimeDanfe(const char *xml, const char *pdf, int tipo, int mostraDialogo, const char *impressora)
{
    (void)pdf; (void)tipo; (void)mostraDialogo; (void)impressora;
    return legivel(xml);
}

int ImprimeDPEC(const char *xml, const char *pdf, int tipo, const char *impressora)
{
    (void)pdf; (void)tipo; (void)impressora;
    return legivel(xml);
}

int ImprimeCCe(const char *xml, const char *pdf, int tipo)
{
    (void)pdf; (void)tipo;
    return legivel(xml);
}

int CarregaFCI(const char *xml, const char *arquivo)
{
    (void)xml;
    return legivel(arquivo);
}
