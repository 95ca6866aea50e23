using System;
using UnityEngine;

namespace FENNONOR.Ejemplo
{
    // Does what Unity's player does: builds the scenes, runs the frames and hands on the typed clicks and drags.
    public static class Program
    {
        public static void Main()
        {
            Console.Write(Consola.Iniciar());
            string linea;
            while (!EngineLoop.salir && (linea = Console.ReadLine()) != null)
            {
                Console.Write(Consola.Ejecutar(linea));
            }
        }
    }
}
