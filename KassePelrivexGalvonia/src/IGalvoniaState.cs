namespace KassePelrivexGalvonia
{
    /// <summary>
    /// One screen of a handheld. GalvoniaDevice forwards every event and till command to the
    /// state it currently holds.
    /// </summary>
    public interface IGalvoniaState
    {
        void PowerOn(GalvoniaDevice OD);
        void CreateMask(GalvoniaDevice OD);
        void PowerOff(GalvoniaDevice OD);
        void KasseAnforderungDBOX(GalvoniaDevice OD);
        void KasseAnforderungMBOX(GalvoniaDevice OD);
        void KasseSetMBOX(GalvoniaDevice OD);
        void TouchButtonPressed(GalvoniaDevice OD);
        void NumpadClosed(GalvoniaDevice OD);
        void HandleDaten(GalvoniaDevice OD);
        void TouchMenuCard(GalvoniaDevice OD);
        IGalvoniaState ReturnState();
    }
}
