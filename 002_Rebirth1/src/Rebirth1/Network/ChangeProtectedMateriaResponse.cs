namespace Rebirth1.Network
{
    public class ChangeProtectedMateriaResponse : ResponseBase
    {
        public ChangeProtectedMateriaResponse(Rebirth1.Model.Materia targetMateria) : base()
        {
            this.TargetMateria = targetMateria;
        }

        public Rebirth1.Model.Materia TargetMateria { get; set; }
    }
}
