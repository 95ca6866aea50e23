/*
 * Enumerations shared across the game: scenes, minigames, and the states of tasks, Kanban drop
 * zones and orders.
 */
namespace FENNONOR
{
    public enum Escenas
    {
        MainMenu,
        KanbanBoardScene,
        TableroPedido,
        MinijuegoCirculos,
        MinijuegoCuadrados,
        MinijuegoTriangulos,
        MinijuegoFrenada,
        MinijuegoTapFigura,
        MinijuegoCambiaFiguras,
        MinijuegoRememberMe,
        FinJuego
    }

    public enum Minijuegos
    {
        Circulos,
        Cuadrados,
        Triangulos,
        Frenada,
        TapFigura,
        CambiaFigura,
        RememberMe
    }


    /// <summary>
    /// Pendiente comes first, so it is the zero default of an unset task state.
    /// </summary>
    public enum EstadosTareas
    {
        Pendiente,
        Completa,
        Terminada
    }

    public enum NombresDropZoneKanban
    {
        Pendiente,
        EnProceso,
        Terminado
    }

    /// <summary>
    /// Oculto comes first, so it is the default value of an uninitialised field of this type.
    /// </summary>
    public enum EstadosPedidos
    {
        Oculto,
        Pendiente,
        EnProceso,
        EnProcesoCompleto,
        Terminado
    }
};
