using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace FENNONOR.Tests
{
    // Circulos and Frenada, reached from the order board of a game started in the menu.
    public class MinijuegosMovilesTests
    {
        /// <summary>
        /// Total game time is set before leaving the menu. The default of 600 s keeps the game
        /// clock from ending a test.
        /// </summary>
        private static void Empezar(float tiempoJuego = 600)
        {
            Juego.Iniciar(5);
            Loader.GetCurrentGameSetting().totalGameTime = tiempoJuego;
            Juego.Hacer("click MainMenuCanvas/BotonEmpezar", "wait 1.5");
        }

        private static void EsperarHasta(Func<bool> condicion)
        {
            // Polls in 0.02 s steps, up to 500 times, which is 10 s of game time. A condition
            // still false after that fails the assert.
            for (int i = 0; i < 500 && !condicion(); i++) Juego.Hacer("wait 0.02");
            Assert.True(condicion());
        }

        private static EstadosTareas Estado(Tarea tarea) { return tarea.GetEstado().id; }
        private static float AlturaMovil() { return Juego.Objeto("Frenada/Movil").transform.position.y; }

        [Fact]
        public void CirculosPierdeConOtraBolaYGanaConLaSuya()
        {
            Empezar();
            Tarea tarea = Juego.EntrarAMinijuego(Minijuegos.Circulos, 1);
            // At 6.1 s in level 1, ball 2 is not the player's, so the click loses.
            Juego.Hacer("click Canvas/BotonEmpezar", "wait 6.1", "click Circulos/Bolas/2");
            Assert.Equal(("Buuuu!", EstadosTareas.Pendiente), (Juego.Texto("Canvas/Mensajero"), Estado(tarea)));
            Juego.Hacer("wait 2");
            Assert.Equal(Escenas.TableroPedido, (Escenas)EngineLoop.escenaActual);

            // Reopens the same task, still Pendiente after the loss. Its result is read through
            // `tarea`.
            Juego.EntrarAMinijuego(Minijuegos.Circulos, 2);
            Assert.Contains($"<color=#{ColorUtility.ToHtmlStringRGBA(tarea.jugador.color)}><sprite={tarea.figura.idMini}>", Juego.Texto("Canvas/PanelTutorial/Texto"));
            // Level 2 has 4 balls; level 3 has 6.
            Assert.Equal(4, Juego.Objeto("Circulos/Bolas").transform.childCount);
            Juego.Hacer("click Canvas/BotonEmpezar", "wait 3.9");
            // At 3.9 s ball 0 still shows the player's figure and is already moving. By 4.1 s the
            // figure is hidden.
            var figura = Juego.Objeto("Circulos/Bolas/0/Figura").GetComponent<SpriteRenderer>();
            Assert.True(figura.gameObject.activeInHierarchy);
            Assert.Equal((tarea.figura.spriteCentrado, tarea.jugador.color), (figura.sprite, figura.color));
            Assert.True(Juego.Objeto("Circulos/Bolas/0").GetComponent<Rigidbody2D>().velocity != Vector2.zero);
            Juego.Hacer("wait 0.2");
            Assert.False(figura.gameObject.activeInHierarchy);
            // A click before "Elige tu bola!" leaves the task unchanged.
            Juego.Hacer("click Circulos/Bolas/0");
            Assert.Equal(EstadosTareas.Pendiente, Estado(tarea));
            Juego.Hacer("wait 3");
            Assert.Equal("Elige tu bola!", Juego.Texto("Canvas/Mensajero"));
            Juego.Hacer("click Circulos/Bolas/0");
            Assert.Equal(("Correcto!", EstadosTareas.Completa), (Juego.Texto("Canvas/Mensajero"), Estado(tarea)));
            Juego.Hacer("wait 2");
            Assert.Equal(Escenas.TableroPedido, (Escenas)EngineLoop.escenaActual);
        }

        [Fact]
        public void FrenadaPierdeFueraDeLaCabezonaYGanaDentro()
        {
            Empezar();
            Tarea tarea = Juego.EntrarAMinijuego(Minijuegos.Frenada, 3);
            // Before BotonEmpezar the figure button takes no clicks.
            Assert.Contains("nothing to click", Juego.Hacer("click Canvas/BotonFigura"));
            // Stopping at 0.3 s leaves the Movil below 0, outside Cabezona, so the round is lost.
            Juego.Hacer("click Canvas/BotonEmpezar", "wait 0.3", "click Canvas/BotonFigura", "wait 0.1");
            Assert.True(AlturaMovil() < 0);
            Assert.Equal(("Buuuu!", EstadosTareas.Pendiente), (Juego.Texto("Canvas/Mensajero"), Estado(tarea)));
            Juego.Hacer("wait 2");

            Juego.EntrarAMinijuego(Minijuegos.Frenada, 1);
            var boton = Juego.Objeto("Canvas/BotonFigura").GetComponent<UnityEngine.UI.Image>();
            Assert.Equal((tarea.figura.sprite500, tarea.jugador.color), (boton.sprite, boton.color));
            Juego.Hacer("click Canvas/BotonEmpezar");
            // At level 1, stopping with y within 0.5 of 1.5 counts as inside Cabezona.
            EsperarHasta(() => Math.Abs(AlturaMovil() - 1.5f) < 0.5f);
            Juego.Hacer("click Canvas/BotonFigura", "wait 0.1");
            Assert.Equal(("Correcto!", EstadosTareas.Completa), (Juego.Texto("Canvas/Mensajero"), Estado(tarea)));
            Juego.Hacer("wait 2");
            Assert.Equal(Escenas.TableroPedido, (Escenas)EngineLoop.escenaActual);
        }

        [Fact]
        public void SinEleccionATiempoPierde()
        {
            Empezar();
            Tarea tarea = Juego.EntrarAMinijuego(Minijuegos.Circulos, 1);
            // At 9.1 s the prompt is still up with the counter at "0". The loss is only shown
            // within the next second.
            Juego.Hacer("click Canvas/BotonEmpezar", "wait 9.1");
            Assert.Equal(("Elige tu bola!", "0"), (Juego.Texto("Canvas/Mensajero"), Juego.Texto("Canvas/Contador")));
            Juego.Hacer("wait 1");
            Assert.Equal(("Buuuu!", EstadosTareas.Pendiente), (Juego.Texto("Canvas/Mensajero"), Estado(tarea)));
            Juego.Hacer("click Circulos/Bolas/0", "wait 2");

            Juego.EntrarAMinijuego(Minijuegos.Frenada, 3);
            Juego.Hacer("click Canvas/BotonEmpezar", "wait 4.3");
            Assert.Equal(("Buuuu!", "0", EstadosTareas.Pendiente), (Juego.Texto("Canvas/Mensajero"), Juego.Texto("Canvas/Contador"), Estado(tarea)));
            // After the loss on time, even a stop placed exactly on Cabezona must not change the
            // result.
            Juego.Objeto("Frenada/Movil").transform.position = Juego.Objeto("Frenada/Cabezona").transform.position;
            Juego.Hacer("wait 0.1", "click Canvas/BotonFigura", "wait 0.1");
            Assert.Equal(("Buuuu!", EstadosTareas.Pendiente), (Juego.Texto("Canvas/Mensajero"), Estado(tarea)));
        }

        [Fact]
        public void LasParedesGuardanLasBolasYDevuelvenAlMovil()
        {
            Empezar();
            Juego.EntrarAMinijuego(Minijuegos.Circulos, 3);
            Juego.Hacer("click Canvas/BotonEmpezar", "wait 5");
            var bolas = Juego.Objeto("Circulos/Bolas").transform.Cast<Transform>().ToList();
            Assert.Equal(6, bolas.Count);
            // Walls keep every ball within |x| ≤ 4.2 and |y| ≤ 3.2. The extra 0.001 allows for
            // float error.
            Assert.All(bolas, b => Assert.True(Math.Abs(b.position.x) <= 4.201f && Math.Abs(b.position.y) <= 3.201f, b.position.ToString()));
            // At least one ball has played a sound by 5 s.
            Assert.Contains(bolas, b => b.GetComponent<AudioSource>().ultimoSonido != null);
            Juego.Hacer("wait 3", "click Circulos/Bolas/1", "wait 2");

            Juego.EntrarAMinijuego(Minijuegos.Frenada, 1);
            var camara = Camera.main.transform;
            Juego.Hacer("click Canvas/BotonEmpezar");
            // Once the camera has left the origin, the Movil is at the top, 3.2 to 3.3. Wall 2 has
            // played "Choque" and wall 3 nothing yet.
            EsperarHasta(() => camara.position != Vector3.zero);
            Assert.InRange(AlturaMovil(), 3.2f, 3.3f);
            Assert.Equal("Choque", Juego.Objeto("Frenada/Paredes/2").GetComponent<AudioSource>().ultimoSonido.name);
            Assert.Null(Juego.Objeto("Frenada/Paredes/3").GetComponent<AudioSource>().ultimoSonido);
            // After falling below -3.2 it hits wall 3, and within 0.5 s it is back above -3.
            EsperarHasta(() => AlturaMovil() < -3.2f);
            Assert.NotNull(Juego.Objeto("Frenada/Paredes/3").GetComponent<AudioSource>().ultimoSonido);
            Juego.Hacer("wait 0.5");
            Assert.True(AlturaMovil() > -3f);
        }

        [Fact]
        public void ElFinDelTiempoEnUnMinijuegoLlevaAlFinDelJuego()
        {
            // 4 s of game time run out while the minigame is playing. The 8 s wait checks that
            // FinJuego holds and no result is written to the task.
            Empezar(4);
            Tarea tarea = Juego.EntrarAMinijuego(Minijuegos.Circulos, 1);
            Juego.Hacer("click Canvas/BotonEmpezar", "wait 3");
            Assert.Equal(Escenas.FinJuego, (Escenas)EngineLoop.escenaActual);
            Juego.Hacer("wait 8");
            Assert.Equal((Escenas.FinJuego, EstadosTareas.Pendiente), ((Escenas)EngineLoop.escenaActual, Estado(tarea)));
        }
    }
}
