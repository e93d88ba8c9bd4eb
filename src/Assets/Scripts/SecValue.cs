using System;

// 메모리 변조 방지 값: 실제 값은 메모리에 그대로 두지 않고 인스턴스마다 다른 키로 XOR 해 둔다.
// Value 를 읽을 때 풀고, 쓸 때 새 키로 다시 묶는다. 생성자의 키(SecureKey)는 씨앗으로 섞인다.
static class SecValueKey
{
    static readonly Random s_Random = new Random();

    public static int Next(int seed)
    {
        int r;
        lock (s_Random) { r = s_Random.Next(int.MinValue, int.MaxValue); }
        return (r ^ (seed * 0x2F0B3A49)) | 1;
    }
}

public class SecValueInt32
{
    int m_nSeed, m_nKey, m_nHidden;

    public SecValueInt32(int key)
    {
        m_nSeed = key;
        Value = 0;
    }

    public int Value
    {
        get { return m_nHidden ^ m_nKey; }
        set { m_nKey = SecValueKey.Next(m_nSeed); m_nHidden = value ^ m_nKey; }
    }
}

public class SecValueInt64
{
    int m_nSeed;
    long m_nKey, m_nHidden;

    public SecValueInt64(int key)
    {
        m_nSeed = key;
        Value = 0;
    }

    public long Value
    {
        get { return m_nHidden ^ m_nKey; }
        set { m_nKey = ((long)SecValueKey.Next(m_nSeed) << 32) ^ (uint)SecValueKey.Next(~m_nSeed); m_nHidden = value ^ m_nKey; }
    }
}

public class SecValueFloat
{
    int m_nKey, m_nHidden;

    public SecValueFloat()
    {
        Value = 0f;
    }

    public float Value
    {
        get { return BitConverter.Int32BitsToSingle(m_nHidden ^ m_nKey); }
        set { m_nKey = SecValueKey.Next(m_nHidden); m_nHidden = BitConverter.SingleToInt32Bits(value) ^ m_nKey; }
    }
}
