/// <summary>
/// Three annotation styles, numbered zero to two in declared order.
/// </summary>
public enum AN_PlusBtnAnnotation {
    ANNOTATION_NONE, 
    ANNOTATION_BUBBLE, 
    ANNOTATION_INLINE, 
}
