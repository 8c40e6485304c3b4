/*
 * Runs a byte array through a chain of transformation stages, one per key provider. Each stage is
 * built from that provider's key and the shared settings, and it consumes the previous stage's
 * output.
 */
using Microsoft.Licensing;

internal class UE2020_6e3db : ITransformer
{
    private Ut2020_6e3db[] keyProviders;
    private Ui2020_6e3db settings;
    
    public UE2020_6e3db(Ui2020_6e3db settings, Ut2020_6e3db[] keyProviders)
    {
        this.settings = settings;
        this.keyProviders = keyProviders;
    }
    
    public UE2020_6e3db(Ui2020_6e3db settings, Ut2020_6e3db keyProvider) :
        this(settings, new Ut2020_6e3db[] {
                    keyProvider})
    {
    }
    
    public byte[] uxz(byte[] data)
    {
        // With an empty provider array the loop never runs, and the input array itself is
        // returned.
        byte[] result = data;
        for (int index = 0; (index < this.keyProviders.Length); index = (index + 1))
        {
            Ut2020_6e3db keyProvider = this.keyProviders[index];
            byte[] key = keyProvider.Invoke();
            UJ2020_6e3db stage = new UJ2020_6e3db(key, this.settings);
            result = stage.uxz(result);
        }
        return result;
    }
}
