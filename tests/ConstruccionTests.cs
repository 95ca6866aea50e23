using System;
using System.Linq;
using FENNONOR.Tableros;
using UnityEngine;
using Xunit;

namespace FENNONOR.Tests
{
    public class ConstruccionTests
    {
        [Fact]
        public void LoaderEncuentraCadaEstadoMinijuegoJugadorYFigura()
        {
            Juego.Iniciar();
            foreach (var id in Enum.GetValues<EstadosPedidos>()) Assert.Equal(id, Loader.GetEstadoPedido(id).id);
            foreach (var id in Enum.GetValues<EstadosTareas>()) Assert.Equal(id, Loader.GetEstadoTarea(id).id);
            Assert.Equal(Escenas.MinijuegoCirculos, Loader.GetMinijuego(Minijuegos.Circulos).escena);
            Assert.Equal(Escenas.MinijuegoTriangulos, Loader.GetMinijuego(Minijuegos.Triangulos).escena);
            Assert.Equal(Escenas.MinijuegoFrenada, Loader.GetMinijuego(Minijuegos.Frenada).escena);
            Assert.Equal(Escenas.MinijuegoCambiaFiguras, Loader.GetMinijuego(Minijuegos.CambiaFigura).escena);
            Assert.Equal(Escenas.MinijuegoRememberMe, Loader.GetMinijuego(Minijuegos.RememberMe).escena);
            Assert.Null(Loader.GetMinijuego(Minijuegos.Cuadrados));
            for (int id = 0; id < 6; id++) Assert.Equal(id, Loader.GetJugador(id).id);
            Assert.Equal(6, Loader.GetJugadores().Select(j => ColorUtility.ToHtmlStringRGBA(j.color)).Distinct().Count());
            foreach (var nombre in new[] { "Circulo", "Cuadrado", "Rombo", "Triangulo" }) Assert.Equal(nombre, Loader.GetFigura(nombre).name);
            Assert.Same(Loader.GetEstadoTarea(EstadosTareas.Pendiente), Loader.GetCurrentTarea().GetEstado());
        }

        private static Tarea NuevaTarea(int cantidad, int intentos, EstadosTareas estado = EstadosTareas.Pendiente)
        {
            var tarea = ScriptableObject.CreateInstance<Tarea>();
            tarea.cantidad = cantidad;
            tarea.intentos = intentos;
            tarea.SetEstado(Loader.GetEstadoTarea(estado));
            return tarea;
        }

        private static Pedido NuevoPedido(int id, EstadosPedidos estado, params Tarea[] tareas)
        {
            var pedido = ScriptableObject.CreateInstance<Pedido>();
            pedido.id = id;
            pedido.SetEstado(Loader.GetEstadoPedido(estado));
            pedido.tareas.AddRange(tareas);
            return pedido;
        }

        [Fact]
        public void PuntosPedidoTerminadoPorCantidadEIntentosNuncaBajoCero()
        {
            Juego.Iniciar();
            Puntaje puntaje = Loader.GetConstantesPuntaje();
            Assert.Equal(300 + 200 - 100, puntaje.PuntosPedidoTerminado(NuevoPedido(1, EstadosPedidos.Terminado, NuevaTarea(3, 1), NuevaTarea(2, 3))));
            Assert.Equal(300 - 150, puntaje.PuntosPedidoTerminado(NuevoPedido(2, EstadosPedidos.Terminado, NuevaTarea(3, 9))));
            Assert.Equal(0, puntaje.PuntosPedidoTerminado(NuevoPedido(3, EstadosPedidos.Terminado, NuevaTarea(1, 4))));
        }

        [Fact]
        public void GameStatusCuentaPorEstadoYActualizaPedidoNuevoOConocido()
        {
            Juego.Iniciar();
            var status = ScriptableObject.CreateInstance<GameStatus>();
            status.UpdatePedido(NuevoPedido(1, EstadosPedidos.Terminado, NuevaTarea(1, 2, EstadosTareas.Terminada), NuevaTarea(1, 1)), Vector3.zero);
            status.UpdatePedido(NuevoPedido(2, EstadosPedidos.Pendiente, NuevaTarea(2, 0)), Vector3.zero);
            status.UpdatePedido(NuevoPedido(2, EstadosPedidos.EnProceso, NuevaTarea(2, 1, EstadosTareas.Terminada)), Vector3.one);

            Assert.Equal(2, status.GetCantidadPedidos());
            Assert.Equal(1, status.GetCantidadPedidos(EstadosPedidos.EnProceso));
            Assert.Equal(0, status.GetCantidadPedidos(EstadosPedidos.Pendiente));
            Assert.Equal(Vector3.one, status.GetPedidos()[1].posicion);
            Assert.Equal(2, status.GetCantidadTareas(EstadosTareas.Terminada));
            Assert.Equal(4, status.GetIntentosTareas());
        }

        [Fact]
        public void GeneradorPedidosCreaUnPedidoOcultoConUnaTareaPorJugador()
        {
            Juego.Iniciar();
            Juego.Hacer("click MainMenuCanvas/BotonJugadores4");
            GeneradorPedidos.Instance.Reset();
            Pedido pedido = GeneradorPedidos.Instance.CrearPedido();

            Assert.Equal(GameManager.instance.GetCurrentIdPedido(), pedido.id);
            Assert.Equal(EstadosPedidos.Oculto, pedido.GetEstado().id);
            Assert.Equal(new[] { 0, 1, 2, 3 }, pedido.tareas.Select(t => t.jugador.id).OrderBy(id => id));
            Assert.Equal(new[] { 0, 1, 2, 3 }, pedido.tareas.Select(t => t.orden));
            Assert.All(pedido.tareas, t =>
            {
                Assert.InRange(t.cantidad, 1, 3);
                Assert.Contains(t.minijuego, Loader.GetMinijuegos());
                Assert.NotNull(t.figura);
                Assert.Equal(EstadosTareas.Pendiente, t.GetEstado().id);
            });
        }
    }
}
