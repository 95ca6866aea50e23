/*
 * Draggable card for one task on the order board. A quick tap on a pending task opens its
 * mini-game, while a drag is checked against the drop zone under the card on release. An accepted
 * drop on another column marks the task Terminada, adds points and hides the card. A rejected or
 * missed drop sends the card back with a penalty, and a drop on its own column just snaps it back.
 */
using UnityEngine;
using FENNONOR;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace FENNONOR.Tableros
{
    public class TareaController : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        /// <summary>
        /// Maximum time, in seconds, from press to click for a tap to count as opening the
        /// mini-game rather than as a drag.
        /// </summary>
        [SerializeField] private float minClickTime = .2f;

        public LayerMask dropZoneLayer;

        public Tarea tarea;

        Vector3 startPos;
        AreaTareaUIController areaInicio;

        public AudioClip cartaLevantadaClip;
        public AudioClip cartaDejadaClip;
        public AudioClip errorDejadaClip;

        AudioSource audioSource;

        [SerializeField] private Sprite cantidad1;
        [SerializeField] private Sprite cantidad2;
        [SerializeField] private Sprite cantidad3;

        SpriteRenderer render;
        Animator animator;

        int sortingLayerId;

        private float downClickTime;

        void Awake()
        {
            render = GetComponent<SpriteRenderer>();
            animator = GetComponent<Animator>();
            audioSource = GetComponentInParent<AudioSource>();
        }

        void Start()
        {
            SelectSprite();
        }

        private void SelectSprite()
        {
            if (render != null)
            {
                if (tarea.cantidad == 2)
                {
                    render.sprite = cantidad2;
                }
                else if (tarea.cantidad == 3)
                {
                    render.sprite = cantidad3;
                }
                else
                {
                    render.sprite = cantidad1;
                }

                // Earlier tasks draw above later ones: orden 0 gets sorting order 10, and orden 3
                // gets 7.
                render.sortingOrder = 10 - tarea.orden;
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Separates taps from drags: pressed at 10.0 and clicked at 10.15 opens the game,
            // while a click at 10.3 is ignored.
            if (Time.time - downClickTime < minClickTime)
            {
                if (tarea.GetEstado().id == EstadosTareas.Pendiente)
                {
                    // Stores the task as current and counts the attempt before loading the
                    // mini-game scene by its build index.
                    GameManager.instance.CurrentTarea = tarea;
                    tarea.intentos++;

                    SceneManager.LoadScene((int)tarea.minijuego.escena);
                }
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            downClickTime = Time.time;
            animator.SetBool("Drag", true);
            audioSource.PlayOneShot(cartaLevantadaClip, 1f);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            animator.SetBool("Drag", false);
            audioSource.PlayOneShot(cartaDejadaClip, 1f);
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            startPos = transform.position;
            sortingLayerId = render.sortingLayerID;
            // Moves the card to the Seleccionado sorting layer while it is dragged; OnEndDrag
            // restores the saved layer.
            render.sortingLayerID = SortingLayer.NameToID("Seleccionado");
        }

        public void OnDrag(PointerEventData eventData)
        {
            transform.position = Camera.main.ScreenToWorldPoint(eventData.position);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            render.sortingLayerID = sortingLayerId;
            CanvasDropZoneController currentZone = GetZoneController();
            // Rejection covers both no zone under the card and a zone whose Aceptado refuses;
            // Aceptado itself flashes the zone's error color.
            if (currentZone == null || !currentZone.Aceptado(tarea))
            {
                MalSoltado();
                return;
            }
            // Aceptado always accepts the card's own column, so a zone with a different orden here
            // means a valid move onward.
            if (currentZone.orden != tarea.orden)
            {
                CambiarEstado();
                return;
            }
            transform.position = startPos;
        }

        private void CambiarEstado()
        {
            tarea.SetEstado(Loader.GetEstadoTarea(EstadosTareas.Terminada));
            GameManager.instance.AddPuntos(GameManager.constantesPuntaje.tareaBienMovida);
            gameObject.SetActive(false);
        }

        CanvasDropZoneController GetZoneController()
        {
            // Only colliders on dropZoneLayer at the card's center count, and the controller may
            // sit on the hit object or on an ancestor.
            Collider2D collider2D = Physics2D.OverlapPoint(transform.position, dropZoneLayer);
            if (collider2D != null)
            {
                return collider2D.GetComponentInParent<CanvasDropZoneController>();
            }
            return null;
        }

        void MalSoltado()
        {
            transform.position = startPos;
            GameManager.instance.AddPuntos(GameManager.constantesPuntaje.tareaMalMovida);
            audioSource.PlayOneShot(errorDejadaClip, 1f);
        }

        public void SetAnimacionActiva(bool estado)
        {
            if (animator != null)
            {
                animator.SetBool("Activa", estado);
            }

        }
    }
}
