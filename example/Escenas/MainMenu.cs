namespace FENNONOR.Ejemplo
{
    public static class EscenaMainMenu { public static void Construir() { } }
    public static class EscenaFinJuego { public static void Construir() { } }
}
