using System.Linq;
using FENNONOR.Ejemplo;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FENNONOR.Tests
{
    // Plays the game as a user does: the example's start, then typed commands.
    public static class Juego
    {
        public static string Iniciar(int semilla = 1)
        {
            string salida = Consola.Iniciar();
            Random.InitState(semilla);
            return salida;
        }

        public static string Hacer(params string[] comandos)
        {
            return string.Concat(comandos.Select(Consola.Ejecutar));
        }

        public static GameObject Objeto(string ruta) { return Consola.Buscar(ruta); }

        public static string Texto(string ruta) { return Objeto(ruta).GetComponent<TMP_Text>().text; }
    }
}
