using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace FENNONOR.Tests
{
    public class MenuTests
    {
        private static bool Activo(string ruta) { return Juego.Objeto(ruta).activeInHierarchy; }

        [Fact]
        public void ElegirJugadoresMuestraUnPanelPorJugadorYDevuelveElBoton()
        {
            Juego.Iniciar();
            Juego.Hacer("click MainMenuCanvas/BotonJugadores6", "click MainMenuCanvas/BotonJugadores3", "click MainMenuCanvas/BotonJugadores4");
            Assert.Equal(new[] { true, true, true, true, false, false }, Enumerable.Range(0, 6).Select(i => Activo($"MainMenuCanvas/ColorPanel/AreasPanel/Panel{i}")));
            Assert.Equal(Loader.GetJugador(3).color, Juego.Objeto("MainMenuCanvas/ColorPanel/AreasPanel/Panel3").GetComponent<Image>().color);
            Assert.Contains("nothing to click", Juego.Hacer("click MainMenuCanvas/BotonEmpezar"));
            Assert.Equal(Escenas.MainMenu, (Escenas)EngineLoop.escenaActual);

            Juego.Hacer("wait 0.6");
            Assert.Equal(AyudaController.constantesMensaje.ElegirColor, Juego.Texto("Ayuda/PanelDerecho/Texto"));
            Assert.False(Activo("MainMenuCanvas/BotonEmpezar"));
            Juego.Hacer("wait 2");
            Assert.True(Activo("MainMenuCanvas/BotonEmpezar"));
            Juego.Hacer("click MainMenuCanvas/BotonJugadores6");
            Assert.True(Activo("MainMenuCanvas/ColorPanel/AreasPanel/Panel5"));
            Assert.Equal(6, Loader.GetCurrentGameSetting().GetCantidadJugadores());
        }

        [Fact]
        public void OpcionesMuestranGuardanYElJuegoSiguienteLasUsa()
        {
            Juego.Iniciar();
            Juego.Hacer("click MainMenuCanvas/BotonOpciones");
            Assert.Equal("10", Juego.Texto("MainMenuCanvas/Opciones/OpcionesPanel/TextoTiempoJuego"));
            Assert.Equal("60", Juego.Texto("MainMenuCanvas/Opciones/OpcionesPanel/TextoSegundosEntrePedidos"));
            Juego.Hacer("set MainMenuCanvas/Opciones/OpcionesPanel/SliderTiempoJuego 1", "set MainMenuCanvas/Opciones/OpcionesPanel/SliderSegundosEntrePedidos 2");
            Assert.Equal("5", Juego.Texto("MainMenuCanvas/Opciones/OpcionesPanel/TextoTiempoJuego"));
            Assert.Equal("30", Juego.Texto("MainMenuCanvas/Opciones/OpcionesPanel/TextoSegundosEntrePedidos"));
            Assert.Equal(600, Loader.GetCurrentGameSetting().totalGameTime);

            Juego.Hacer("click MainMenuCanvas/Opciones/OpcionesPanel/BotonGuardar", "click MainMenuCanvas/BotonEmpezar", "wait 31");
            Assert.Equal(300, Loader.GetCurrentGameSetting().totalGameTime);
            Assert.Equal(3, GameManager.instance.GetStatus().GetCantidadPedidos());
        }

        [Fact]
        public void CreditosAparecenYSeDesplazanHastaStop()
        {
            Juego.Iniciar();
            Assert.False(Activo("MainMenuCanvas/CreditosPanel"));
            Juego.Hacer("click MainMenuCanvas/BotonCreditos");
            var fondoNegro = Juego.Objeto("MainMenuCanvas/CreditosPanel/FondoNegro").GetComponent<Image>();
            var texto = Juego.Objeto("MainMenuCanvas/CreditosPanel/TextoCreditos");
            Juego.Hacer("wait 4.5");
            Assert.True(fondoNegro.enabled);
            Assert.InRange(fondoNegro.color.a, 0.3f, 0.7f);
            Juego.Hacer("wait 3");
            float y = texto.transform.position.y;
            Juego.Hacer("wait 0.5");
            Assert.True(texto.transform.position.y > y);
            Juego.Hacer("wait 6");
            Assert.True(fondoNegro.enabled);

            Juego.Hacer("click MainMenuCanvas/CreditosPanel/BotonCerrarCreditos", "wait 15");
            Assert.False(Activo("MainMenuCanvas/CreditosPanel"));
            Juego.Hacer("click MainMenuCanvas/BotonCreditos", "wait 1");
            Assert.False(fondoNegro.enabled);
            Juego.Hacer("wait 3.5");
            Assert.InRange(fondoNegro.color.a, 0.3f, 0.7f);
        }

        [Fact]
        public void SonidoSeApagaYSeEnciende()
        {
            Juego.Iniciar();
            Juego.Hacer("click MainMenuCanvas/BotonSonido");
            Assert.Equal(0, AudioListener.volume);
            Assert.Equal(Color.gray, Juego.Objeto("MainMenuCanvas/BotonSonido/TextoSonido").GetComponent<TMPro.TMP_Text>().color);
            Juego.Hacer("click MainMenuCanvas/BotonEmpezar", "wait 1.5", "click CanvasGeneral/BotonPausa", "click CanvasGeneral/PanelPausa/BotonSalir",
                "click CanvasGeneral/PanelConfirmar/BotonSi", "wait 0.5");
            Assert.Equal(Color.gray, Juego.Objeto("MainMenuCanvas/BotonSonido/TextoSonido").GetComponent<TMPro.TMP_Text>().color);
            Juego.Hacer("click MainMenuCanvas/BotonSonido");
            Assert.Equal(1, AudioListener.volume);
            Assert.Equal(Color.white, Juego.Objeto("MainMenuCanvas/BotonSonido/TextoSonido").GetComponent<TMPro.TMP_Text>().color);
        }

        [Fact]
        public void SalirTerminaElPrograma()
        {
            Juego.Iniciar();
            Juego.Hacer("click MainMenuCanvas/BotonSalir");
            Assert.True(EngineLoop.salir);
        }

        [Fact]
        public void EmpezarIniciaElJuegoYCargaElTablero()
        {
            Juego.Iniciar();
            Juego.Hacer("click MainMenuCanvas/BotonEmpezar");
            GameStatus status = GameManager.instance.GetStatus();
            Assert.True(status.estanJugando);
            Assert.Equal(new[] { 1, 2 }, status.GetPedidos().Select(p => p.pedido.id));
            Assert.Equal(Escenas.MainMenu, (Escenas)EngineLoop.escenaActual);
            Juego.Hacer("wait 0.3");
            Assert.Equal(Escenas.KanbanBoardScene, (Escenas)EngineLoop.escenaActual);
            Juego.Hacer("wait 2");
            Assert.Equal(2f, status.tiempoTranscurrido, 0);
        }

        [Fact]
        public void AlFinDelTiempoMuestraResultadosYOtroJuegoEmpiezaLimpio()
        {
            Juego.Iniciar();
            Loader.GetCurrentGameSetting().totalGameTime = 10;
            Juego.Hacer("click MainMenuCanvas/BotonEmpezar", "wait 1");
            GameManager.instance.AddPuntos(30);
            Juego.Hacer("wait 10");
            Assert.Equal(Escenas.FinJuego, (Escenas)EngineLoop.escenaActual);
            Assert.Equal("30", Juego.Texto("FinCanvas/PuntosNro"));
            Assert.Equal("0", Juego.Texto("FinCanvas/CantPedidosTerminados"));
            Assert.Equal("0%", Juego.Texto("FinCanvas/EfectividadTareas"));

            Juego.Hacer("click FinCanvas/BotonMenu", "wait 0.1", "click MainMenuCanvas/BotonEmpezar", "wait 1");
            Assert.Single(EngineLoop.Raices().Where(r => r.GetComponent<GameManager>() != null));
            Assert.Equal(0, GameManager.instance.GetStatus().puntos);
            Assert.Equal(new[] { 1, 2 }, GameManager.instance.GetStatus().GetPedidos().Select(p => p.pedido.id));
            Assert.Equal(Escenas.KanbanBoardScene, (Escenas)EngineLoop.escenaActual);
        }
    }
}
