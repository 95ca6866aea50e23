namespace FENNONOR.Ejemplo
{
    public static partial class EscenasMinijuegos
    {
        public static void Circulos() { }
        public static void Frenada() { }
    }
}
