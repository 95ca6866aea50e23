namespace FENNONOR.Ejemplo
{
    public static class EscenasMinijuegos
    {
        public static void Circulos() { }
        public static void Triangulos() { }
        public static void Frenada() { }
        public static void CambiaFiguras() { }
        public static void RememberMe() { }
    }
}
