/*
 * Drives a single on-screen buzzer through an inactive, active, buzzed and punished state machine,
 * exposed through a static Instance. A button click runs Buzz, which gives shake and sound
 * feedback and decides whether the press counts, and then actualBuzz records an accepted press.
 * Activate and Deactivate switch the buzzer on and off by moving the top element and changing
 * color saturation, and PunishmentOver ends a punishment started by an early press.
 */
using UnityEngine.UI;
using UnityEngine;
using MilkShake;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;


public class BuzzerManager : MonoBehaviour
{
    public static BuzzerManager Instance { get; private set; }
    [SerializeField] private Shaker shaker;
    [SerializeField] private ShakeParameters shakeData;
    [SerializeField] private PunishTimer timer;
    [SerializeField] private RectTransform top;
    [SerializeField] private float yOffset = 30;
    [SerializeField] private bool activity;
    [SerializeField] private float punishTime = 2;
    /// <summary>
    /// Resting height of top, read in Start; every lowered position is upY minus yOffset.
    /// </summary>
    private float upY;
    [SerializeField] private GameObject geschafft;
    [SerializeField] private Button buzzerButton;
    public enum State
    {
        inactive,
        active,
        buzzed,
        punished,
    }
    private State state;
    [SerializeField] private Volume volume;
    private ColorAdjustments colorAdjustments;

    [SerializeField] private AudioSource ehhh;

    private void Awake()
    {
        Instance = this;
        buzzerButton.onClick.AddListener(() => {
            if (Buzz())
                actualBuzz();
        });
    }

    public void Start()
    {
        upY = top.position.y;
        if (!volume.profile.TryGet<ColorAdjustments>(out colorAdjustments))
        {
            colorAdjustments = volume.profile.Add<ColorAdjustments>(true);
        }
        
        Deactivate();
    }
    public bool Buzz()
    {
        // Feedback runs before the state checks, so even a rejected press shakes and plays the
        // sound; the shake seed is an integer from 0 to 100.
        shaker.Shake(shakeData,Random.Range(0,101));
        ehhh.pitch = Random.Range(0.9f, 2);
        ehhh.Play();
        if(state == State.buzzed)
            return false;

        if(state == State.punished)
            return false;

        // A press while inactive counts as early: it switches to punished, starts the punishment
        // timer and is rejected.
        if(state == State.inactive)
        {
            state = State.punished;
            
            timer.StartTimer(punishTime);
            
            return false;
        }

        return true;
    }

    public void actualBuzz()
    {
        state = State.buzzed;
        top.position = new Vector2 (top.position.x, upY - yOffset);
        geschafft.SetActive (true);
    }

    public void PunishmentOver()
    {
        // Goes to active if Activate ran during the punishment, otherwise back to inactive.
        state = activity ? State.active : State.inactive;
    }
    public void Activate()
    {
        if(activity)
        {
            return;
        }

        activity = true;
        // A running punishment is kept, so PunishmentOver later moves it to active instead.
        if(state != State.punished){
            state = State.active;
        }
        top.position = new Vector2 (top.position.x, upY);
        colorAdjustments.saturation.value = 0;
    }
    public void Deactivate()
    {
        if(activity == false)
            return;

        activity = false;
        state = State.inactive;
        geschafft.SetActive (false);
        top.position = new Vector2 (top.position.x, upY - yOffset);
        colorAdjustments.saturation.value = -90;
    }

    public Button GetButton()
    {
        return buzzerButton;
    }
}
