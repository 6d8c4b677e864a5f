/*
 * Keeps each character's energy refilling over real time. Start loads every character's energy
 * record from the player prefs manager and starts a repeating tick. Each tick reloads those
 * records. For every character below the cap whose saved UTC time is at least one regeneration
 * period old, it adds energy through IncreaseEnergy and saves the record. It then raises
 * OnEnergyChanged once with all changed records. Times are stored as strings of DateTime.ToBinary
 * and read back with long.Parse, so each record's time must hold such a number. IncreaseEnergy and
 * DecreaseEnergy clamp to 0..maxEnergy, save, and broadcast only on request.
 */
using System.Collections.Generic;
using UnityEngine;


public class EnegryManager : MonoBehaviour
{
    public EnergySystemScriptableObject energySystemConfig;
    public delegate void OnEnergyCheckedEventHandler(List<CharacterEnergyData> data);
    public event OnEnergyCheckedEventHandler OnEnergyChanged;
    /// <summary>
    /// Seconds of real time that earn one energy point. Ticks divide elapsed seconds by it to get
    /// the points earned.
    /// </summary>
    public float regenerationTime = 1440f;
    [SerializeField]
    private float interval = 10f;
    /// <summary>
    /// Shared by all characters, so it holds whatever the latest IncreaseEnergy call set: 1 after a
    /// reset, otherwise the count of whole periods that have passed.
    /// </summary>
    public int timerCoefficient = 1;
    List<CharacterEnergyData> charactersCurrentEnergy;
    public bool IsEnabled => _isEnabled;
    bool _isEnabled;

    void Start()
    {
        // Loaded here before the first tick, though every tick reloads it anyway.
        charactersCurrentEnergy = GameManager.instance.playerPrefsManager.GetAllCharactersEnergy(energySystemConfig.maxEnergy);
        StartTimer();
    }

    public void StartTimer()
    {
        _isEnabled = true;
        // The first tick runs at once because the delay is 0. Each call adds its own repeating
        // schedule.
        InvokeRepeating("EnergyTimerTick", 0f, interval);
    }

    public void StopTimer()
    {
        _isEnabled = false;
        // CancelInvoke with no arguments cancels every pending Invoke on this component, not only
        // the tick.
        CancelInvoke();
    }
    public void CheckStatus()
    {
        // Runs one tick immediately, outside the schedule, with the same saving and event
        // behavior.
        EnergyTimerTick();
    }
    //use this method when player got a reward to increase (ads, equipements, gem)
    internal void IncreaseEnergy(CharacterEnergyData energyData, int value, bool broadcast = false, bool resetTime = true)
    {
        energyData.energy += value;
        // Clamping keeps energy within 0..maxEnergy, e.g. 28 + 10 with a cap of 30 stores 30.
        energyData.energy = Mathf.Clamp(energyData.energy, 0, energySystemConfig.maxEnergy);

        Debug.Log("Energy Data = " + energyData.energy + "//" + timerCoefficient + "//" + energyData.characterName);

        // A reset, or reaching the cap, restarts the clock at now. Otherwise the stored time moves
        // forward by whole periods only, so time already earned toward the next point is kept.
        if (resetTime || energyData.energy == energySystemConfig.maxEnergy)
        {
            // long.Parse throws if the stored time string is not a number, so a bad record stops
            // here before anything is saved.
            Debug.Log("last time1  " + System.DateTime.FromBinary(long.Parse(energyData.time)).ToString());
            energyData.time = System.DateTime.UtcNow.ToBinary().ToString();
            Debug.Log("last time2  " + System.DateTime.FromBinary(long.Parse(energyData.time)).ToString());
            timerCoefficient = 1;
        }
        else if (!resetTime)
        {
            // Reads the period from the manager registered on GameManager rather than from this
            // object's own field.
            var timeLimit = (int)GameManager.instance.energyManager.regenerationTime;

            var lastTime = System.DateTime.FromBinary(long.Parse(energyData.time));
            var elapsed = System.DateTime.UtcNow - lastTime;
            // The cast applies to TotalSeconds before dividing, so this is integer division: with
            // 1440 s per point and 3000 s elapsed, 3000 / 1440 = 2.
            timerCoefficient = (int)elapsed.TotalSeconds / timeLimit;
            // Continuing the example, the clock moves forward by 1440 * 2 = 2880 s, leaving 120 s
            // credited toward the next point.
            energyData.time = lastTime.Add(new System.TimeSpan(0, 0, (int)GameManager.instance.energyManager.regenerationTime * timerCoefficient)).ToBinary().ToString();
            Debug.Log("________" + timerCoefficient);
            Debug.Log("last time3  " + lastTime.ToString() +
                "(((((((" + elapsed.TotalSeconds.ToString() +
                ")))))))))" + GameManager.instance.energyManager.regenerationTime);

        }


        // Saved in both branches, whether or not anything is broadcast.
        GameManager.instance.playerPrefsManager.SetEnergy(energyData);

        if (broadcast)
        {
            var changed = new List<CharacterEnergyData>();
            changed.Add(energyData);

            // Listeners receive a one-element list holding this record.
            OnEnergyChanged?.Invoke(changed);
        }

    }
    //use this to decrease the energy
    internal void DecreaseEnergy(CharacterEnergyData energyData, int value, bool broadcast = false)
    {
        // A full character's refill clock starts with this spend.
        if (energyData.energy == energySystemConfig.maxEnergy)
        {
            energyData.time = System.DateTime.UtcNow.ToBinary().ToString();
        }

        energyData.energy -= value;
        // Energy cannot go negative: spending 5 from 3 stores 0. The cap check above runs before
        // the subtraction, so it sees the old value.
        energyData.energy = Mathf.Clamp(energyData.energy, 0, energySystemConfig.maxEnergy);

        GameManager.instance.playerPrefsManager.SetEnergy(energyData);

        if (broadcast)
        {
            var changed = new List<CharacterEnergyData>();
            changed.Add(energyData);

            OnEnergyChanged?.Invoke(changed);
        }
    }
    //this method active every interval time. You can set interval time at UnityEditor
    private void EnergyTimerTick()
    {


        // Reloading every tick replaces the list loaded in Start and picks up records saved
        // elsewhere since the last tick.
        charactersCurrentEnergy = GameManager.instance.playerPrefsManager.GetAllCharactersEnergy(energySystemConfig.maxEnergy);
        var currentTime = System.DateTime.UtcNow;
        //fires event to UI
        var itemsUpdated = new List<CharacterEnergyData>();

        if (charactersCurrentEnergy != null && charactersCurrentEnergy.Count > 0)
        {

            for (int i = 0; i < charactersCurrentEnergy.Count; i++)
            {
                // Characters at the cap are skipped entirely, and their stored time is left
                // untouched.
                if (charactersCurrentEnergy[i].energy != energySystemConfig.maxEnergy)
                {
                    System.DateTime lastTime = System.DateTime.FromBinary(long.Parse(charactersCurrentEnergy[i].time));

                    // Nothing happens until at least one full period has passed since the stored
                    // time.
                    if (currentTime.Subtract(lastTime).TotalSeconds >= regenerationTime)
                    {
                        double tickAmountDecimal = currentTime.Subtract(lastTime).TotalSeconds;
                        // The amount is the whole number of periods elapsed, e.g. 3000 s / 1440 s
                        // = 2.08, which gives 2 points.
                        int tickAmount = tickAmountDecimal / regenerationTime < 1 && tickAmountDecimal / regenerationTime > 0 ? 1 : (int)(tickAmountDecimal / regenerationTime);
                        Debug.Log("++++++++++" + currentTime.Subtract(lastTime).TotalSeconds);
                        // Within 2 s past one period, the clock restarts at now. Later than that,
                        // the false resetTime path keeps the leftover seconds.
                        if (currentTime.Subtract(lastTime).TotalSeconds <= regenerationTime + 2)
                        {

                            IncreaseEnergy(charactersCurrentEnergy[i], tickAmount, false, true);
                        }
                        else if (currentTime.Subtract(lastTime).TotalSeconds > regenerationTime + 2)
                        {
                            IncreaseEnergy(charactersCurrentEnergy[i], tickAmount, false, false);

                        }

                        // Saved again after IncreaseEnergy has already saved the same record.
                        GameManager.instance.playerPrefsManager.SetEnergy(charactersCurrentEnergy[i]);
                        itemsUpdated.Add(charactersCurrentEnergy[i]);
                    }
                }
            }
        }
        // The event fires once per tick, and only when at least one character gained energy.
        if (itemsUpdated.Count > 0)
        {
            OnEnergyChanged?.Invoke(itemsUpdated);

        }
    }
}
