namespace KassePelrivexGalvonia
{
    /// <summary>
    /// Reports one piece of text passing between the till files and a handheld
    /// (GalvoniaFilePCOM.GalvoniaFileEvent).
    /// </summary>
    public delegate void GalvoniaFileHandler(object o, GalvoniaFileArgs e);
}
