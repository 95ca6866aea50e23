/*
 * Help texts edited in the Inspector. AyudaController displays them and also passes each text to
 * GameStatus as the key of its display counter.
 */
using UnityEngine;

namespace FENNONOR {
    [CreateAssetMenu(fileName = "NewMensajes", menuName = "Config/Mensajes", order = 3)]
    public class MensajesAyuda : ScriptableObject
    {
        /// <summary>
        /// Because the text itself is the key, two fields with identical text share one counter.
        /// </summary>
        [Header("Bucle Juego")]
        [TextArea] public string ElegirColor;
        [TextArea] public string MoverPedidoHaciaProceso;
        [TextArea] public string HacerClickPedidoEnProceso;
        [TextArea] public string MoverPedidoHaciaTerminado;
        [TextArea] public string RecordatorioMoverPedidoHaciaTerminado;

        [TextArea] public string PrimerPedidoTerminado;
        [TextArea] public string ClickEnTareaPendiente;
        [TextArea] public string MoverTareaHaciaSiguiente;
        [TextArea] public string PrimerTareaCompletada;

        [TextArea] public string PrimerPedidoNuevo;


        [Header("Errores Acciones")]
        [TextArea] public string ClickEnPedidoPendiente;
        [TextArea] public string ClickEnPedidoCompleto;
        [TextArea] public string ClickEnPedidoTerminado;
        [TextArea] public string ClickEnTareaCompleta;
        [TextArea] public string PedidoMalMovido;
    }
}
