namespace CalnoRix.Crypto
{
    public enum EncryptionAlgorithm
    {
        Des = 1,
        Rc2,
        Rijndael,
        TripleDes
    }
}
