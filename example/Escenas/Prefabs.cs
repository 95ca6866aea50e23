/*
 * Builds the objects that the board controllers clone: the order card with its task row, the task
 * area and the task card. The cards go on the "Carta" layer, and their LayerMask is set to
 * "DropZone", the layer the drop areas are placed on. Sonidos fills each sound field with a clip
 * named after it. Everything except an order card given a parent ends up as a prefab through
 * EngineLoop.Prefab.
 */
using System.Collections.Generic;
using FENNONOR.Tableros;
using UnityEngine;
using UnityEngine.UI;
using static FENNONOR.Ejemplo.Escena;

namespace FENNONOR.Ejemplo
{
    // The prefabs that the boards instantiate: order card, its task row, task area and task card.
    public static class Prefabs
    {
        /// <summary>
        /// Half-transparent red, shared by the task drop zone here and by the Kanban columns.
        /// </summary>
        public static readonly Color colorError = new Color(1, 0, 0, 0.5f);

        public static AudioClip Sonido(string nombre) { return new AudioClip { name = nombre }; }

        /// <summary>The order card; under a parent it stays in the scene, else it becomes a prefab.</summary>
        public static GameObject Pedido(Transform padre = null)
        {
            GameObject carta = Objeto("Pedido", padre);
            carta.layer = LayerMask.NameToLayer("Carta");
            carta.AddComponent<Image>();
            carta.AddComponent<Canvas>();
            Texto("Id", Objeto("CabeceraPanel", carta.transform, 0, 0.4f).transform, "", 0, 0.4f);
            GameObject tareas = Objeto("TareasPanel", carta.transform, 0, -0.2f);
            ((RectTransform)tareas.transform).sizeDelta = new Vector2(1.8f, 0.4f);
            tareas.AddComponent<HorizontalLayoutGroup>();
            // Each call builds a new row prefab, so every order card gets its own.
            Agregar<PedidoUIController>(carta, ("renglonTareaUIPrefab", Renglon()));
            // Four sound fields, each filled by Sonidos with a clip named after it minus "Clip",
            // so "cartaLevantadaClip" gets "cartaLevantada".
            Sonidos(Agregar<PedidoController>(carta, ("dropZoneLayer", (LayerMask)LayerMask.GetMask("DropZone"))),
                "cartaLevantadaClip", "cartaDejadaClip", "errorDejadaClip", "pedidoTerminadoClip");
            return padre == null ? EngineLoop.Prefab(carta) : carta;
        }

        private static GameObject Renglon()
        {
            GameObject renglon = Objeto("RenglonTarea");
            Imagen("FiguraImage", Objeto("ImagenPanel", renglon.transform).transform);
            Texto("Cantidad", renglon.transform, "", 0.2f, 0);
            renglon.AddComponent<RenglonTareaUIController>();
            return EngineLoop.Prefab(renglon);
        }

        /// <summary>A task area: background, figure, drop zone for a Completa task of the area before, and the lock over it.</summary>
        public static AreaTareaUIController AreaTarea()
        {
            GameObject area = Objeto("AreaTarea");
            Imagen("AreaTareaBackground", area.transform);
            Imagen("Figura", Objeto("CabeceraAreaTarea", area.transform, 0, 3.5f).transform, 0, 3.5f);
            GameObject zona = Objeto("CanvasZonaDrop", Objeto("CuerpoAreaTarea", area.transform).transform);
            zona.layer = LayerMask.NameToLayer("DropZone");
            zona.AddComponent<BoxCollider2D>();
            // The image is fully transparent (alpha 0).
            Agregar<Image>(zona, ("color", new Color(1, 1, 1, 0)));
            Agregar<CanvasDropZoneController>(zona, ("colorError", colorError),
                ("estadoTareasAceptados", new List<EstadoTarea> { Loader.GetEstadoTarea(EstadosTareas.Completa) }));
            GameObject bloqueo = Objeto("AreaBloqueo", area.transform);
            bloqueo.AddComponent<Canvas>();
            // The lock is a half-transparent black cover over the area.
            Agregar<Image>(bloqueo, ("color", new Color(0, 0, 0, 0.5f)));
            var control = area.AddComponent<AreaTareaUIController>();
            // The tester is added but starts disabled.
            area.AddComponent<TesterAreaTarea>().enabled = false;
            return EngineLoop.Prefab(control);
        }

        /// <summary>The task card: its sprite tells the amount, its Animator the states Activa and Drag.</summary>
        public static TareaController Tarea()
        {
            GameObject carta = Objeto("Tarea");
            carta.layer = LayerMask.NameToLayer("Carta");
            carta.AddComponent<SpriteRenderer>();
            carta.AddComponent<Animator>();
            Agregar<BoxCollider2D>(carta, ("size", new Vector2(2, 3)));
            // One sprite for each amount from 1 to 3.
            var tarea = Agregar<TareaController>(carta, ("dropZoneLayer", (LayerMask)LayerMask.GetMask("DropZone")),
                ("cantidad1", Sprite.Placeholder("Cantidad1")), ("cantidad2", Sprite.Placeholder("Cantidad2")), ("cantidad3", Sprite.Placeholder("Cantidad3")));
            Sonidos(tarea, "cartaLevantadaClip", "cartaDejadaClip", "errorDejadaClip");
            return EngineLoop.Prefab(tarea);
        }

        private static void Sonidos(Component componente, params string[] campos)
        {
            // Replace strips every "Clip" in the field name to get the clip's name.
            foreach (string campo in campos) Campo(componente, campo, Sonido(campo.Replace("Clip", "")));
        }
    }
}
