/*
 * Keeps saved game values in PlayerPrefsTool alongside an in-memory MD5 tag of each value, so that
 * a value changed outside its own setters is caught the next time it is read. EncryptionItemData
 * computes and checks the tag, and stringItemData, intItemData and TimeItemData each pair a
 * serialized _value with it. Initialize, Load, the setters and charging re-tag the value, and the
 * value getter checks it. A failed check sets _warning, resets the value, shows SecurityManager's
 * popup, and from then on makes reads and saves use a fallback.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

[Serializable]
public class EncryptionItemData
{
    /// <summary>
    /// Placed between the type prefix and the value in every hash input. Tags are rebuilt in memory
    /// on each Load and are never saved.
    /// </summary>
    static readonly string BASE_KEY = "BASE_KEY_PLACEHOLDER";
    /// <summary>
    /// Offset for the cached int. A value of 10 is stored as 10 + (-137) = -127 and read back as
    /// -127 - (-137) = 10.
    /// </summary>
    static readonly int ENCRYPTION_INT = -137;

    /// <summary>
    /// Because _encryption_int starts at 0, the getter reports 137 until CheckEncryption stores a
    /// value.
    /// </summary>
    [NonSerialized]
    int _encryption_int = 0;
    int encryption_int
    {
        get { return _encryption_int - ENCRYPTION_INT; }
        set { _encryption_int = value + ENCRYPTION_INT; }
    }
    /// <summary>
    /// Hash of the last value given to SetEncryption, or adopted by the first check. It is null
    /// before either, and it is shared by the int and string overloads, so a check compares against
    /// whichever kind set it last.
    /// </summary>
    [NonSerialized]
    string _encryption;
    /// <summary>
    /// When value equals the last checked int, this returns true without hashing. Otherwise it
    /// records value, then either adopts it as the reference (if there is no hash yet) and returns
    /// true, or compares its hash with _encryption. For example, after SetEncryption(5) the first
    /// CheckEncryption(5) hashes and matches, and the next one hits the cache.
    /// </summary>
    public bool CheckEncryption (int value)
    {
        if (value == encryption_int)
        {
            return true;
        }
        encryption_int = value;
        if (_encryption == null)
        {
            SetEncryption (value);
            return true;
        }
        return _encryption == GetEncryption (value);
    }
    public void SetEncryption (int value)
    {
        _encryption = GetEncryption (value);
    }
    /// <summary>
    /// The "int" prefix keeps int 5 and string "5" from hashing alike.
    /// </summary>
    public string GetEncryption (int value)
    {
        return GetEncryption ("int", value.ToString ());
    }

    [NonSerialized]
    string _encryption_string = null;
    /// <summary>
    /// Same flow as the int overload, but the cache compares string contents and starts as null.
    /// </summary>
    public bool CheckEncryption (string value)
    {
        if (value == _encryption_string)
        {
            return true;
        }
        _encryption_string = value;
        if (_encryption == null)
        {
            SetEncryption (value);
            return true;
        }
        return _encryption == GetEncryption (value);
    }
    public void SetEncryption (string value)
    {
        _encryption = GetEncryption (value);
    }
    /// <summary>
    /// value.ToString() dereferences value, so a null string throws NullReferenceException here and
    /// in SetEncryption.
    /// </summary>
    public string GetEncryption (string value)
    {
        return GetEncryption ("string", value.ToString ());
    }

    /// <summary>
    /// One encoder, one MD5 provider and one builder are shared by every instance of every subclass
    /// and reused on each call.
    /// </summary>
    static UTF8Encoding _UTF8Encoding = new UTF8Encoding ();
    static MD5CryptoServiceProvider _MD5 = new MD5CryptoServiceProvider ();
    static StringBuilder _sb = new StringBuilder ();

    /// <summary>
    /// Hashes the UTF-8 bytes of "type_BASE_KEY_value" with MD5 and returns the 16-byte digest as
    /// 32 lowercase hex characters.
    /// </summary>
    static string GetEncryption (string type, string value)
    {
        // Empty() is called on the shared builder before each of its two uses here, once for the
        // input and once for the hex output.
        byte[] inputBytes = _MD5.ComputeHash (_UTF8Encoding.GetBytes (_sb.Empty ().Append (type).Append ('_').Append (BASE_KEY).Append ('_').Append (value).ToString ()));
        _sb.Empty ();
        for (int i = 0; i < inputBytes.Length; ++i)
        {
            // Convert.ToString(byte, 16) drops a leading zero, so 0x0A gives "a", and PadLeft
            // turns it into "0a", keeping two characters per byte.
            _sb.Append (Convert.ToString (inputBytes[i], 16).PadLeft (2, '0'));
        }
        return _sb.ToString ().PadLeft (32, '0');
    }

    /// <summary>
    /// Set by a subclass getter once a check fails, and nothing in these classes clears it. While
    /// it is set, the getters return fallbacks and Save writes them in place of _value.
    /// </summary>
    [NonSerialized]
    protected bool _warning;
}

/// <summary>
/// String value saved under "&lt;key&gt;.value" and tagged with the "string" prefix. Initialize
/// restores default_.
/// </summary>
[Serializable]
public class stringItemData : EncryptionItemData
{
    public string key;
    public string default_;

    [SerializeField]
    string _value;
    public string value
    {
        get
        {
            // After a detected mismatch, every read returns "warning" without checking again.
            if (_warning)
            {
                return "warning";
            }
            if (CheckEncryption (_value))
            {
                return _value;
            }
            // On a mismatch the value becomes "warning" and is re-tagged so the state agrees with
            // itself again, then the popup is shown.
            _warning = true;
            _value = "warning";
            SetEncryption ("warning");

            SecurityManager.ShowWarningPopup ();
            return "warning";
        }
        set
        {
            // Writing the current value again does nothing: no re-tag and no Save.
            if (_value == value)
            {
                return;
            }
            _value = value;
            SetEncryption (_value);
            Save ();
        }
    }

    public void Initialize ()
    {
        _value = default_;
        SetEncryption (_value);
    }

    public void Load ()
    {
        PlayerPrefsTool.category = GameData.playerPrefsCategory;
        // Falls back to the current _value when the key is missing, so calling Initialize before
        // Load makes default_ the fallback. The loaded value becomes the reference tag without
        // being checked.
        _value = PlayerPrefsTool.GetString (new StringBuilder ().Append (key).Append (".value").ToString (), _value);
        SetEncryption (_value);
    }

    public void Save ()
    {
        // PlayerPrefsTool.category is static, and GameSetting sets it to its own category, so
        // every read and write here sets it again first.
        PlayerPrefsTool.category = GameData.playerPrefsCategory;
        PlayerPrefsTool.Set (new StringBuilder ().Append (key).Append (".value").ToString (), _warning ? "warning" : _value);
        PlayerPrefsTool.Save ();
    }
}

/// <summary>
/// Int version with a second serialized copy, _encryptionValue, kept with a -246 offset (100 is
/// stored as -146). Only the setter, Initialize and Load update that copy, so after a failed check
/// it still holds the last value written through them and is what reads and saves return.
/// </summary>
[Serializable]
public class intItemData : EncryptionItemData
{
    static readonly int ENCRYPTION = -246;

    public string key;
    public int default_;

    [SerializeField]
    int _value;
    [SerializeField]
    int _encryptionValue;
    int encryptionValue
    {
        get { return _encryptionValue - ENCRYPTION; }
        set { _encryptionValue = value + ENCRYPTION; }
    }
    public int value_encryption
    {
        get { return encryptionValue; }
    }
    /// <summary>
    /// Upper bound applied by the setter; -1 means no upper bound.
    /// </summary>
    public int max;
    /// <summary>
    /// The requested change from the previous value, taken before clamping.
    /// </summary>
    [NonSerialized]
    public int different;
    [Multiline]
    public string overMessage;

    public int value
    {
        get
        {
            if (_warning)
            {
                return encryptionValue;
            }
            if (CheckEncryption (_value))
            {
                return _value;
            }
            _warning = true;
            // _value is zeroed and re-tagged, yet reads and saves keep using encryptionValue
            // because _warning stays set.
            _value = 0;
            SetEncryption (0);

            SecurityManager.ShowWarningPopup ();
            return encryptionValue;
        }
        set
        {
            // Compared before clamping, so writing 130 while already clamped at 100 runs again,
            // shows overMessage again and saves.
            if (_value == value)
            {
                return;
            }
            int last = _value;
            // Example: with _value 90 and max 100, setting 130 gives a different of 40, clamps
            // _value to 100 and shows overMessage. Setting -5 stores 0.
            different = value - last;
            _value = value;
            if (_value < 0)
            {
                _value = 0;
            }
            else if (max != -1 && _value > max)
            {
                _value = max;
                if (!string.IsNullOrEmpty (overMessage))
                {
                    UI_Popup.ShowOK (UI_Popup.DEFAULT_TITLE, overMessage, true, UI_Popup.DEFAULT_AUTO_CLOSE_TIME);
                }
            }
            // Both copies and the tag are refreshed together before the write.
            encryptionValue = _value;
            SetEncryption (_value);
            Save ();
        }
    }

    public void Initialize ()
    {
        _value = default_;

        encryptionValue = _value;

        different = 0;
        SetEncryption (_value);
    }

    public void Load ()
    {
        PlayerPrefsTool.category = GameData.playerPrefsCategory;
        // Missing key keeps the current _value, as in stringItemData.
        _value = PlayerPrefsTool.GetInt (new StringBuilder ().Append (key).Append (".value").ToString (), _value);

        encryptionValue = _value;
        different = 0;
        SetEncryption (_value);
    }

    public void Save ()
    {
        PlayerPrefsTool.category = GameData.playerPrefsCategory;
        // After a failed check, encryptionValue is written in place of _value.
        PlayerPrefsTool.Set (new StringBuilder ().Append (key).Append (".value").ToString (), _warning ? encryptionValue : _value);
        PlayerPrefsTool.Save ();
    }
}

/// <summary>
/// Int value that refills itself. While below maxCharge, UpdateCharge adds whatever
/// _timeToCount.Update() reports, and daily tries are refilled to dayMaxTry when the day of the
/// month changes. Keys saved are "&lt;key&gt;.value", "&lt;key&gt;.ticks" and
/// "&lt;key&gt;.countTicks", plus "&lt;key&gt;.dayTry" and "&lt;key&gt;.day" when dayMaxTry is not
/// -1.
/// </summary>
[Serializable]
public class TimeItemData : EncryptionItemData
{
    static readonly int ENCRYPTION = -531;
    /// <summary>
    /// Scratch state shared by all instances: _sb for viewTime and _i for today's day in
    /// UpdateDayTry.
    /// </summary>
    static StringBuilder _sb = new StringBuilder ();
    static int _i = 0;

    public string key;
    public int default_;

    [SerializeField]
    int _value;
    [SerializeField]
    int _encryptionValue;
    int encryptionValue
    {
        get { return _encryptionValue - ENCRYPTION; }
        set { _encryptionValue = value + ENCRYPTION; }
    }
    public int value_encryption
    {
        get { return encryptionValue; }
    }
    public int max;

    [SerializeField]
    int _dayTry;
    public bool isDayTry
    {
        get
        {
            // True when tries are unlimited or at least one remains.
            return dayMaxTry == -1 || _dayTry > 0;
        }
    }
    /// <summary>
    /// -1 means unlimited tries: the dayTry setter then ignores writes, and Load and Save skip the
    /// day keys.
    /// </summary>
    public int dayMaxTry = -1;
    public int dayTry
    {
        get
        {
            return _dayTry;
        }
        set
        {
            if (dayMaxTry == -1)
            {
                return;
            }
            // Negative writes become 0, and an unchanged count is not saved, so decrementing at 0
            // stays at 0 and writes nothing.
            if (value < 0)
            {
                value = 0;
            }
            if (_dayTry == value)
            {
                return;
            }
            _dayTry = value;
            Save ();
        }
    }
    /// <summary>
    /// Day of the month (1 to 31) of the last refill; -1 when tries are unlimited.
    /// </summary>
    [NonSerialized]
    int _day = -1;

    public int chargeTime;
    /// <summary>
    /// Cap for UpdateCharge refills, separate from the setter's max.
    /// </summary>
    public int maxCharge;
    [NonSerialized]
    TimeToCount _timeToCount = new TimeToCount ();
    [NonSerialized]
    public int different;
    [Multiline]
    public string overMessage;

    /// <summary>
    /// Same checking, clamping and fallback rules as intItemData.value. Refills from UpdateCharge
    /// write _value directly and bypass this setter.
    /// </summary>
    public int value
    {
        get
        {
            if (_warning)
            {
                return encryptionValue;
            }
            if (CheckEncryption (_value))
            {
                return _value;
            }
            _warning = true;
            _value = 0;
            SetEncryption (0);

            SecurityManager.ShowWarningPopup ();
            return encryptionValue;
        }
        set
        {
            if (_value == value)
            {
                return;
            }
            int last = _value;
            different = value - last;
            _value = value;
            if (_value < 0)
            {
                _value = 0;
            }
            else if (max != -1 && _value > max)
            {
                _value = max;
                if (!string.IsNullOrEmpty (overMessage))
                {
                    UI_Popup.ShowOK (UI_Popup.DEFAULT_TITLE, overMessage, true, UI_Popup.DEFAULT_AUTO_CLOSE_TIME);
                }
            }
            encryptionValue = _value;
            SetEncryption (_value);
            Save ();
        }
    }

    /// <summary>
    /// Formats _timeToCount.time as HH:mm:ss and drops the hour when it is 0. For example, 1 h 5 m
    /// 9 s gives "01:05:09" and 5 m 9 s gives "05:09". It uses the static builder and the static
    /// _dateTime.
    /// </summary>
    public string viewTime
    {
        get
        {
            _dateTime = _timeToCount.time;
            _sb.Empty ();
            if (_dateTime.Hour > 0)
            {
                _sb.Append (_dateTime.Hour.ToString ("00")).Append (':');
            }
            _sb.Append (_dateTime.Minute.ToString ("00")).Append (':').Append (_dateTime.Second.ToString ("00"));
            return _sb.ToString ();
        }
    }

    static DateTime _dateTime;

    public void Initialize ()
    {
        _value = default_;
        encryptionValue = _value;
        SetEncryption (_value);
        _dayTry = dayMaxTry;
        different = 0;
        // Today is recorded only when tries are limited, so a later UpdateDayTry on the same day
        // does not refill again.
        _day = dayMaxTry != -1 ? System.DateTime.Now.Day : -1;
        _timeToCount.Initialize (chargeTime);
        // Leaves the timer stopped until UpdateCharge starts it.
        _timeToCount.ticks = -1;
    }

    public void Load ()
    {
        PlayerPrefsTool.category = GameData.playerPrefsCategory;
        _value = PlayerPrefsTool.GetInt (new StringBuilder ().Append (key).Append (".value").ToString (), _value);

        encryptionValue = _value;
        SetEncryption (_value);
        if (dayMaxTry != -1)
        {
            _dayTry = PlayerPrefsTool.GetInt (new StringBuilder ().Append (key).Append (".dayTry").ToString (), _dayTry);
            _day = PlayerPrefsTool.GetInt (new StringBuilder ().Append (key).Append (".day").ToString (), _day);
        }
        // Timer state falls back to the current values, which after Initialize means stopped.
        _timeToCount.ticks = PlayerPrefsTool.GetLong (new StringBuilder ().Append (key).Append (".ticks").ToString (), _timeToCount.ticks);
        _timeToCount.countTicks = PlayerPrefsTool.GetLong (new StringBuilder ().Append (key).Append (".countTicks").ToString (), _timeToCount.countTicks);
    }

    public void Save ()
    {
        PlayerPrefsTool.category = GameData.playerPrefsCategory;
        PlayerPrefsTool.Set (new StringBuilder ().Append (key).Append (".value").ToString (), _warning ? encryptionValue : _value);
        if (dayMaxTry != -1)
        {
            PlayerPrefsTool.Set (new StringBuilder ().Append (key).Append (".dayTry").ToString (), _dayTry);
            PlayerPrefsTool.Set (new StringBuilder ().Append (key).Append (".day").ToString (), _day);
        }
        PlayerPrefsTool.Set (new StringBuilder ().Append (key).Append (".ticks").ToString (), _timeToCount.ticks);
        PlayerPrefsTool.Set (new StringBuilder ().Append (key).Append (".countTicks").ToString (), _timeToCount.countTicks);
        PlayerPrefsTool.Save ();
    }

    /// <summary>
    /// Day refill runs first, then the charge. The result is UpdateCharge's: true while still
    /// charging.
    /// </summary>
    public bool UpdateAll ()
    {
        UpdateDayTry ();
        return UpdateCharge ();
    }

    public void UpdateDayTry ()
    {
        if (dayMaxTry == -1)
        {
            return;
        }
        // Any change in the day number refills the tries and saves. For example, _day 14 and today
        // 15 resets the count to dayMaxTry.
        if (_day != (_i = System.DateTime.Now.Day))
        {
            _dayTry = dayMaxTry;
            _day = _i;
            Save ();
        }
    }

    public bool UpdateCharge ()
    {
        // 충전 해야하지 않음
        if (_value >= maxCharge || _warning)
        {
            // Full or flagged: the timer is stopped and false is returned.
            StopCharge ();
            return false;
        }
        // 충전 타이머 초기화
        if (_timeToCount.ticks == -1)
        {
            // A stopped timer is restarted and saved before counting.
            _timeToCount.Reset ();
            Save ();
        }
        // 시간 업데이트
        int chargeValue = (int) _timeToCount.Update ();
        // chargeValue is Update()'s result truncated to int, and a result of 0 or less changes and
        // saves nothing.
        if (chargeValue > 0)
        {
            // Added straight to _value, so different, max and overMessage are not applied.
            _value += chargeValue;
            // 충전 완료
            if (_value >= maxCharge)
            {
                // Example: with _value 3 and maxCharge 5, a chargeValue of 4 gives 7, which is
                // clamped to 5, saved, the timer stopped and false returned. A chargeValue of 1
                // gives 4, which is saved and true is returned.
                _value = maxCharge;
                encryptionValue = _value;
                SetEncryption (_value);
                Save ();
                StopCharge ();
                return false;
            }
            encryptionValue = _value;
            SetEncryption (_value);
            Save ();
        }
        return true;
    }

    public void StopCharge ()
    {
        // Already stopped: nothing is written, so repeated calls cost no saves.
        if (_timeToCount.ticks == -1)
        {
            return;
        }

        _timeToCount.ticks = -1;
        Save ();
    }
}
