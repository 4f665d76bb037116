[assembly: System.Data.Objects.DataClasses.EdmSchemaAttribute()]

namespace FaxReply.App_Data
{
    using System;
    using System.Data.Common;
    using System.Data.EntityClient;
    using System.Data.Objects;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    [Serializable, EdmEntityType(NamespaceName="FaxReplyModel", Name="WRK_RECEIVESHEET"), DataContract(IsReference=true)]
    public class WRK_RECEIVESHEET : EntityObject
    {
        private int _PAGE_NO;
        private string _ORG_PATH;
        private string _THUMB_PATH;
        private int _ORG_WIDTH;
        private int _ORG_HEIGHT;
        private double _ORG_DPI_X;
        private double _ORG_DPI_Y;
        private int _ROTATE_ANGLE;
        private int _SELECTED;
        private int _IS_ENABLE;
        private bool _IS_CURRENT;
        private bool _IS_EDITED;
        private double _ZOOM_RATIO;
        private bool _IS_THUMBNAIL_TOP;

        public static WRK_RECEIVESHEET CreateWRK_RECEIVESHEET(int pAGE_NO, string oRG_PATH, string tHUMB_PATH, int oRG_WIDTH, int oRG_HEIGHT, double oRG_DPI_X, double oRG_DPI_Y, int rOTATE_ANGLE, int sELECTED, int iS_ENABLE, bool iS_CURRENT, bool iS_EDITED, double zOOM_RATIO, bool iS_THUMBNAIL_TOP)
        {
            return new WRK_RECEIVESHEET { PAGE_NO = pAGE_NO, ORG_PATH = oRG_PATH, THUMB_PATH = tHUMB_PATH, ORG_WIDTH = oRG_WIDTH, ORG_HEIGHT = oRG_HEIGHT, ORG_DPI_X = oRG_DPI_X, ORG_DPI_Y = oRG_DPI_Y, ROTATE_ANGLE = rOTATE_ANGLE, SELECTED = sELECTED, IS_ENABLE = iS_ENABLE, IS_CURRENT = iS_CURRENT, IS_EDITED = iS_EDITED, ZOOM_RATIO = zOOM_RATIO, IS_THUMBNAIL_TOP = iS_THUMBNAIL_TOP };
        }

        [DataMember, EdmScalarProperty(EntityKeyProperty=true, IsNullable=false)]
        public int PAGE_NO
        {
            get
            {
                return this._PAGE_NO;
            }
            set
            {
                this.ReportPropertyChanging("PAGE_NO");
                this._PAGE_NO = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PAGE_NO");
            }
        }

        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        public string ORG_PATH
        {
            get
            {
                return this._ORG_PATH;
            }
            set
            {
                this.ReportPropertyChanging("ORG_PATH");
                this._ORG_PATH = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("ORG_PATH");
            }
        }

        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        public string THUMB_PATH
        {
            get
            {
                return this._THUMB_PATH;
            }
            set
            {
                this.ReportPropertyChanging("THUMB_PATH");
                this._THUMB_PATH = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("THUMB_PATH");
            }
        }

        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        public int ORG_WIDTH
        {
            get
            {
                return this._ORG_WIDTH;
            }
            set
            {
                this.ReportPropertyChanging("ORG_WIDTH");
                this._ORG_WIDTH = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("ORG_WIDTH");
            }
        }

        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false), DataMember]
        public int ORG_HEIGHT
        {
            get
            {
                return this._ORG_HEIGHT;
            }
            set
            {
                this.ReportPropertyChanging("ORG_HEIGHT");
                this._ORG_HEIGHT = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("ORG_HEIGHT");
            }
        }

        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        public double ORG_DPI_X
        {
            get
            {
                return this._ORG_DPI_X;
            }
            set
            {
                this.ReportPropertyChanging("ORG_DPI_X");
                this._ORG_DPI_X = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("ORG_DPI_X");
            }
        }

        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false), DataMember]
        public double ORG_DPI_Y
        {
            get
            {
                return this._ORG_DPI_Y;
            }
            set
            {
                this.ReportPropertyChanging("ORG_DPI_Y");
                this._ORG_DPI_Y = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("ORG_DPI_Y");
            }
        }

        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        public int ROTATE_ANGLE
        {
            get
            {
                return this._ROTATE_ANGLE;
            }
            set
            {
                this.ReportPropertyChanging("ROTATE_ANGLE");
                this._ROTATE_ANGLE = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("ROTATE_ANGLE");
            }
        }

        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        public int SELECTED
        {
            get
            {
                return this._SELECTED;
            }
            set
            {
                this.ReportPropertyChanging("SELECTED");
                this._SELECTED = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("SELECTED");
            }
        }

        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        public int IS_ENABLE
        {
            get
            {
                return this._IS_ENABLE;
            }
            set
            {
                this.ReportPropertyChanging("IS_ENABLE");
                this._IS_ENABLE = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IS_ENABLE");
            }
        }

        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false), DataMember]
        public bool IS_CURRENT
        {
            get
            {
                return this._IS_CURRENT;
            }
            set
            {
                this.ReportPropertyChanging("IS_CURRENT");
                this._IS_CURRENT = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IS_CURRENT");
            }
        }

        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        public bool IS_EDITED
        {
            get
            {
                return this._IS_EDITED;
            }
            set
            {
                this.ReportPropertyChanging("IS_EDITED");
                this._IS_EDITED = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IS_EDITED");
            }
        }

        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false), DataMember]
        public double ZOOM_RATIO
        {
            get
            {
                return this._ZOOM_RATIO;
            }
            set
            {
                this.ReportPropertyChanging("ZOOM_RATIO");
                this._ZOOM_RATIO = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("ZOOM_RATIO");
            }
        }

        [DataMember, EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        public bool IS_THUMBNAIL_TOP
        {
            get
            {
                return this._IS_THUMBNAIL_TOP;
            }
            set
            {
                this.ReportPropertyChanging("IS_THUMBNAIL_TOP");
                this._IS_THUMBNAIL_TOP = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IS_THUMBNAIL_TOP");
            }
        }
    }
}
