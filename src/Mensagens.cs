namespace dorreZa
{
    /// <summary>
    /// Marca as mensagens de Mensagens.resx (e das culturas en e es) para o ResourceManager de
    /// ClassLanguages.RetornaMensagem: typeof(Mensagens) dá o nome "dorreZa.Mensagens".
    /// </summary>
    class Mensagens
    {
    }//fim da classe
}//fim do namespace
