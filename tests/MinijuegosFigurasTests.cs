using System.Linq;
using UnityEngine;
using Xunit;

namespace FENNONOR.Tests
{
    // Triangulos, CambiaFiguras and RememberMe, opened from the order board of a game started at the menu.
    public class MinijuegosFigurasTests
    {
        // Starts a game at the menu and opens its first order's first task, set to that minigame and level.
        private static Tarea Abrir(Minijuegos minijuego, int cantidad)
        {
            // Game started with 3 at the menu; the 1.5 s wait covers the scene change to the
            // Kanban board.
            Juego.Iniciar(3);
            Juego.Hacer("click MainMenuCanvas/BotonEmpezar", "wait 1.5");
            return Juego.EntrarAMinijuego(minijuego, cantidad);
        }

        // The places of the grid at that path that show the player's figure in the player's colour.
        private static int[] Suyos(string grilla, Tarea tarea)
        {
            // The grid always has nine places, children "0" to "8". A place counts only when both
            // sprite and colour match the task's. `is var r` always matches and only binds the
            // renderer for the two checks.
            return Enumerable.Range(0, 9).Where(i => Juego.Objeto($"{grilla}/{i}").GetComponent<SpriteRenderer>() is var r
                && r.sprite == tarea.figura.sprite500 && r.color == tarea.jugador.color).ToArray();
        }

        /// <summary>
        /// Message and task state must already be set at the moment of the last input. Within 2 s
        /// more the game must be back on the order's board.
        /// </summary>
        private static void Resultado(Tarea tarea, string mensaje, EstadosTareas estado)
        {
            Assert.Equal(mensaje, Juego.Texto("Canvas/Mensajero"));
            Assert.Equal(estado, tarea.GetEstado().id);
            Juego.Hacer("wait 2");
            Assert.Equal((int)Escenas.TableroPedido, EngineLoop.escenaActual);
        }

        [Theory]
        [InlineData(2, "Correcto!", EstadosTareas.Completa)]
        [InlineData(4, "Buuuu!", EstadosTareas.Pendiente)]
        public void Triangulos_TocarElSuyoCuandoParaGana_OtroPierde(int triangulo, string mensaje, EstadosTareas estado)
        {
            Tarea tarea = Abrir(Minijuegos.Triangulos, 1);
            // The tutorial names the target as TextMeshPro rich text: the player's colour as RGBA
            // hex, then the figure's mini sprite index.
            Assert.Contains($"<color=#{ColorUtility.ToHtmlStringRGBA(tarea.jugador.color)}><sprite={tarea.figura.idMini}>", Juego.Texto("Canvas/PanelTutorial/Texto"));
            Juego.Hacer("click Canvas/BotonEmpezar", "wait 3.1");
            // At 3.1 s the rotator is still turning and triangle 2 shows black. The click 2 s
            // later, at 5.1 s, comes after "Elige!", which is up by 5 s (see the next test).
            Assert.Equal(Color.black, Juego.Objeto("Triangulos/Rotador/2").GetComponent<SpriteRenderer>().color);
            Juego.Hacer("wait 2", $"click Triangulos/Rotador/{triangulo}");
            Resultado(tarea, mensaje, estado);
        }

        [Fact]
        public void Triangulos_ClickMientrasGiraNoCuentaYSinClickPierde()
        {
            Tarea tarea = Abrir(Minijuegos.Triangulos, 1);
            Vector3 inicio = Juego.Objeto("Triangulos/Rotador").transform.position;
            // This click at 1 s lands while the rotator turns, so it must not count as a choice.
            Juego.Hacer("click Canvas/BotonEmpezar", "wait 1", "click Triangulos/Rotador/2", "wait 4");
            Assert.Equal("Elige!", Juego.Texto("Canvas/Mensajero"));
            // The rotator moves sideways only: the position changes and y keeps its start value.
            Assert.NotEqual(inicio, Juego.Objeto("Triangulos/Rotador").transform.position);
            Assert.Equal(inicio.y, Juego.Objeto("Triangulos/Rotador").transform.position.y);
            // At 8.3 s with no valid click, the counter is at "0" and the round is lost.
            Juego.Hacer("wait 3.3");
            Assert.Equal("0", Juego.Texto("Canvas/Contador"));
            Resultado(tarea, "Buuuu!", EstadosTareas.Pendiente);
        }

        [Fact]
        public void CambiaFiguras_CambiarTodasLasOtrasGana()
        {
            Tarea tarea = Abrir(Minijuegos.CambiaFigura, 2);
            int[] suyos = Suyos("CambiaFiguras/Figuras", tarea);
            // Level 2 starts with 5 of the 9 places already the player's, and level 3 with 3. The
            // win needs the other 4 or 6 changed.
            Assert.Equal(5, suyos.Length);
            // Before BotonEmpezar, the figures take no clicks.
            Assert.Contains("nothing to click", Juego.Hacer("click CambiaFiguras/Figuras/" + Enumerable.Range(0, 9).Except(suyos).First()));
            Juego.Hacer("click Canvas/BotonEmpezar");
            // Each click on a place that is not the player's turns it into the player's. All nine
            // matching ends the round as a win.
            Juego.Hacer(Enumerable.Range(0, 9).Except(suyos).Select(i => $"click CambiaFiguras/Figuras/{i}").ToArray());
            Assert.Equal(9, Suyos("CambiaFiguras/Figuras", tarea).Length);
            Resultado(tarea, "Correcto!", EstadosTareas.Completa);
        }

        [Fact]
        public void CambiaFiguras_TocarUnaSuyaPierdeYNoDejaSeguir()
        {
            Tarea tarea = Abrir(Minijuegos.CambiaFigura, 3);
            int[] suyos = Suyos("CambiaFiguras/Figuras", tarea);
            Assert.Equal(3, suyos.Length);
            int otra = Enumerable.Range(0, 9).Except(suyos).First();
            // After a click on one of the player's own places the round is lost. The next click
            // must find nothing, so only the first `otra` click changed a place: 3 + 1 = 4.
            string salida = Juego.Hacer("click Canvas/BotonEmpezar", $"click CambiaFiguras/Figuras/{otra}", $"click CambiaFiguras/Figuras/{suyos[0]}", $"click CambiaFiguras/Figuras/{otra + 1}");
            Assert.Contains("nothing to click", salida);
            Assert.Equal(4, Suyos("CambiaFiguras/Figuras", tarea).Length);
            Resultado(tarea, "Buuuu!", EstadosTareas.Pendiente);
        }

        [Fact]
        public void CambiaFiguras_SinTiempoPierde()
        {
            Tarea tarea = Abrir(Minijuegos.CambiaFigura, 1);
            // 6.3 s with no clicks outlasts the counter, so the round is lost on time.
            Juego.Hacer("click Canvas/BotonEmpezar", "wait 6.3");
            Assert.Equal("0", Juego.Texto("Canvas/Contador"));
            Resultado(tarea, "Buuuu!", EstadosTareas.Pendiente);
        }

        [Theory]
        [InlineData("suyas", "Correcto!", EstadosTareas.Completa)]
        [InlineData("otra", "Buuuu!", EstadosTareas.Pendiente)]
        [InlineData("ninguna", "Buuuu!", EstadosTareas.Pendiente)]
        public void RememberMe_DestaparLasSuyasGana_OtraOSinTiempoPierde(string jugada, string mensaje, EstadosTareas estado)
        {
            Tarea tarea = Abrir(Minijuegos.RememberMe, 1);
            // The covers take no clicks before the start.
            Assert.Contains("nothing to click", Juego.Hacer("click RememberMe/Tapas/0"));
            Juego.Hacer("click Canvas/BotonEmpezar", "wait 1");
            Assert.Equal("Recuerda!", Juego.Texto("Canvas/Mensajero"));
            // One second in, the covers are hidden and the figures show. At level 1, two of them
            // are the player's.
            Assert.False(Juego.Objeto("RememberMe/Tapas").activeSelf);
            int[] suyos = Suyos("RememberMe/Figuras", tarea);
            Assert.Equal(2, suyos.Length);
            // At 4.3 s the covers are back and the player has to uncover from memory.
            Juego.Hacer("wait 3.3");
            Assert.Equal("Toca!", Juego.Texto("Canvas/Mensajero"));
            // "otra" uncovers one right place and one wrong one. The other plays uncover exactly
            // the player's places.
            int[] tapas = jugada == "otra" ? new[] { suyos[0], Enumerable.Range(0, 9).Except(suyos).First() } : suyos;
            // For "ninguna", the 6.3 s wait lets the time run out first, so the later clicks come
            // after the loss.
            Juego.Hacer(tapas.Select(i => $"click RememberMe/Tapas/{i}").Prepend(jugada == "ninguna" ? "wait 6.3" : "").ToArray());
            Resultado(tarea, mensaje, estado);
        }

        [Fact]
        public void RememberMe_FinDelTiempoDelJuegoLlevaAFinJuego()
        {
            Tarea tarea = Abrir(Minijuegos.RememberMe, 3);
            // Cutting the whole-game time once the minigame is open makes the game clock end it
            // mid-round. The game goes to FinJuego and the task stays Pendiente.
            Loader.GetCurrentGameSetting().totalGameTime = 1;
            Juego.Hacer("click Canvas/BotonEmpezar", "wait 1.5");
            Assert.Equal((int)Escenas.FinJuego, EngineLoop.escenaActual);
            Assert.Equal(EstadosTareas.Pendiente, tarea.GetEstado().id);
        }
    }
}
