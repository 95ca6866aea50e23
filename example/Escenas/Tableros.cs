namespace FENNONOR.Ejemplo
{
    public static class EscenaKanban { public static void Construir() { } }
    public static class EscenaTableroPedido { public static void Construir() { } }
}
