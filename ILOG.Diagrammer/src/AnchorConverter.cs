/*
 * Component converter that refuses conversion from strings; every other source type is decided by
 * the base component converter.
 */
using System;
using System.ComponentModel;

namespace ILOG.Diagrammer
{
  class AnchorConverter : ComponentConverter
  {
    public AnchorConverter(Type type) : base(type) 
    {
    }

    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
    {
      if( sourceType == typeof(string) ) {
        return false;
      }
      return base.CanConvertFrom(context, sourceType); 
    }
  }

}
