using UnityEngine;
using System;


/// <summary>
/// Builds a four-vertex quad for one atlas entry, sized at the entry's pixel size divided by 100
/// and textured with its uvRect.
/// </summary>
[RequireComponent(typeof(MeshFilter)), 
RequireComponent(typeof(MeshRenderer)),
ExecuteInEditMode]
public class UFTSprite : MonoBehaviour 
{ 
    public int textureIndex ;//valor numérico del sprite en el atlast
    public Anchor anchor = Anchor.MiddleCenter;//centro de pintura
    public Color color = new Color(255,255,255,255 ); //color de la textura (negro, blanco, etc..)
    public Vector2 offset = Vector2.zero ;//posición ini x,y
    public UFTAtlasMetadata atlasMetadata ;//metadatos atlast
    public PlaneType plane;//orientación de la pintura
    public WindingMode windingMode ;//orden de pintado.
     
    private Vector2[] anchor_Position;  
    private string mensaje;
    

    /// <summary>
    /// Unity also calls Reset when the component is added or reset in the editor. The order matters
    /// because UpdateUV and UpdateSize rewrite the mesh that CreateMesh just assigned.
    /// </summary>
    public void Reset(){        
            CreateMesh();//creación de la malla
            UpdateUV();//actualización de la textura
            UpdateSize();//actualización del tamaño
        } 
  
    //Creación de la malla
    void CreateMesh()        
    {               
            if(!ResetPositionInial()){
                    return;
            }               
            Mesh  mesh = new Mesh() ;//la malla se crea dinámicamente       
            mesh.name = "Sprite Mesh";
                          
            // These are unit-sized vertices, and UpdateSize later scales them to pixel size.
            switch(plane)
            {
            
                case PlaneType.XY: //creación del marco con el tamaño, se pinta con anchos y altos (2 coordenadas) el ancho de 0 a 1 y el alto de 0 a 1                 
                        mesh.vertices = new Vector3[4] {  
                            new Vector3(anchor_Position[0].x, anchor_Position[0].y, 0f),
                            new Vector3(anchor_Position[1].x, anchor_Position[1].y, 0f),
                            new Vector3(anchor_Position[2].x, anchor_Position[2].y, 0f),
                            new Vector3(anchor_Position[3].x, anchor_Position[3].y, 0f)
                        }; 
                      break;
                
                case PlaneType.XZ:  //creación del marco con el tamaño, se pinta con anchos y anchos (2 coordenadas) el ancho de 0 a 1 y el ancho de 0 a 1                 
                        mesh.vertices = new Vector3[4] {  
                            new Vector3(anchor_Position[0].x, 0f, anchor_Position[0].y),
                            new Vector3(anchor_Position[1].x, 0f, anchor_Position[1].y),
                            new Vector3(anchor_Position[2].x, 0f, anchor_Position[2].y),
                            new Vector3(anchor_Position[3].x, 0f, anchor_Position[3].y)
                        };
                         break; 
                    
                case PlaneType.YZ:  //creación del marco con el tamaño, se pinta con  altos y anchos (2 coordenadas)el alto de 0 a 1 y el ancho de 0 a 1                 
                        mesh.vertices = new Vector3[4] {  
                            new Vector3(0f, anchor_Position[0].y, anchor_Position[0].x),
                            new Vector3(0f, anchor_Position[1].y, anchor_Position[1].x),
                            new Vector3(0f, anchor_Position[2].y, anchor_Position[2].x),
                            new Vector3(0f, anchor_Position[3].y, anchor_Position[3].x)
                        }  ;
                        break;
            }  
         
            // UpdateUV overwrites these with the atlas uvRect.
            mesh.uv = anchor_Position;
    
            // For XY seen from negative z, the CW triangles run clockwise, which is Unity's front
            // face, while CCW shows the other side.
            switch(windingMode)
            { 
                case WindingMode.CW:
                        mesh.triangles = new int[6] {  
                            0, 1, 2, 
                            0, 2, 3
                        };
                        break;
                
                case WindingMode.CCW:
                        mesh.triangles = new int[6] {  
                            1, 0, 3,
                            1, 3, 2
                        };
                        break;           
            } 
    
            Color[] colors = new Color[mesh.vertices.Length];  
    
            for(int i = 0 ; i < mesh.vertices.Length ; i++)
            {                
                    colors[i] = color;
            }
            
            mesh.colors = colors;
    
            MeshFilter mf = gameObject.GetComponent<MeshFilter>();//asignar a la malla a mf        
            if(Application.isEditor)
            {        
                    mf.sharedMesh = mesh;
            }
            else
            {        
                    mf.mesh = mesh;
            }
    }
    
    //Carga los componetes malla y textura
    public void Start() 
    {
        MeshFilter mf = gameObject.GetComponent<MeshFilter>(); 
        if(Application.isEditor){  
          CreateMesh();
        }
        else if( !Application.isEditor)
        { 
          CreateMesh();
       } 
        ResetPositionInial();
        // Both calls need the mesh built above and a textureIndex inside atlasMetadata.entries.
        UpdateUV();
        UpdateSize();
    }
    
    /// <summary>
    /// Reapplies color to every vertex, and does nothing when the object has no mesh.
    /// </summary>
    public void ResetColors()
    {
        Mesh mesh = UFTMeshUtil.getObjectMesh(gameObject);
        if(mesh==null){
            return ;
        }
        Color[] colors = new Color[mesh.vertices.Length];  
    
        for(int i = 0 ; i < mesh.vertices.Length ; i++)
        {        
            colors[i] = color;
        }
        
        mesh.colors = colors;
    }
    
    
   
    //marca el relleno inicial ancho, alto (anchor_Position ancho y alto)
    public bool ResetPositionInial(){
                    
            // The anchor shifts a unit square so the named point sits at the local origin.
            // LowerLeft spans 0..1, UpperRight -1..0 and MiddleCenter -0.5..0.5, and offset moves
            // it further in these units.
            Vector2 pos = offset;  
            switch(anchor)
            {
                    case Anchor.MiddleLeft: 
                            pos += new Vector2( 1f, 0.5f); 
                            break;                        
                                            
                    case Anchor.MiddleCenter: 
                            pos += new Vector2(0.5f, 0.5f); 
                            break;
                            
                    case Anchor.MiddleRight: 
                            pos += new Vector2(0f, 0.5f); 
                            break;
                    
                    case Anchor.LowerLeft:
                            pos += new Vector2( 1f, 1f); 
                            break;
                            
                    case Anchor.LowerCenter: 
                            pos += new Vector2(0.5f, 1f); 
                            break;
                    
                    case Anchor.LowerRight: 
                            pos += new Vector2(0f, 1f); 
                            break;
                            
                    case Anchor.UpperLeft: 
                            pos += new Vector2(1f, 0f); 
                            break;
                    
                    case Anchor.UpperCenter: 
                            pos += new Vector2(0.5f, 0f); 
                            break;
                    
                    case Anchor.UpperRight: 
                            pos += new Vector2(0f, 0f); 
                            break;
            }
            
            // Corners run lower-left, upper-left, upper-right, lower-right, and UpdateUV,
            // UpdateSize and both windings index by this order.
            anchor_Position = new Vector2[4] { //Definición del rectangulo en x e y
                    new Vector2(pos.x - 1f, pos.y - 1f),
                    new Vector2(pos.x - 1f, pos.y),
                    new Vector2(pos.x     , pos.y),
                    new Vector2(pos.x     , pos.y - 1f)
            };
        return true;        
    }
    
    //marca las coordenadas x, e y en la textura para que sólo pinte esa
    public void UpdateUV()
    { 
            // A textureIndex outside entries throws here, before the mesh is touched.
            Rect rect = atlasMetadata.entries[textureIndex].uvRect;
            
            Mesh mesh = UFTMeshUtil.getObjectMesh(gameObject);
            // Only indices 0 to 3 are written, and they match the quad's corners.
            Vector2[] uvs = new Vector2[mesh.vertices.Length];
            
            uvs[0].x = rect.x;
            uvs[0].y = rect.y;

            uvs[1].x = rect.x;
            uvs[1].y = rect.y + rect.height;
            
            uvs[2].x = rect.x + rect.width;
            uvs[2].y = rect.y + rect.height;
            
            uvs[3].x = rect.x  + rect.width;
            uvs[3].y = rect.y;
            
            mesh.uv = uvs;
    }
    
    //escala ancho y alto de la malla a partir del original que viene en atlas XML texturas partiendo de la variable temporal size
    public void UpdateSize()
    { 
              // A 200x100 pixel entry with MiddleCenter becomes a quad from (-1,-0.5) to (1,0.5).
              Rect rect = atlasMetadata.entries[textureIndex].pixelRect;
              Mesh mesh = UFTMeshUtil.getObjectMesh(gameObject); 
              // A new array starts at zero, so the axis the plane does not use stays 0.
              Vector3[] vertices = new Vector3[mesh.vertices.Length];
              
              rect.height /= 100f;
              rect.width  /= 100f;
                    
            // This reads anchor_Position, so ResetPositionInial must run after any change to
            // anchor or offset.
            for(int i=0; i<4; i++)
            {
                    switch(plane)
                    {
                            case PlaneType.XY: 
                                    vertices[i].x = (anchor_Position[i].x * rect.width );
                                    vertices[i].y = (anchor_Position[i].y * rect.height);
                                    break;
                            
                            case PlaneType.XZ: 
                                    vertices[i].x = (anchor_Position[i].x * rect.width );
                                    vertices[i].z = (anchor_Position[i].y * rect.height);
                                    break;
                                    
                            case PlaneType.YZ: 
                                    vertices[i].z = (anchor_Position[i].x * rect.width );
                                    vertices[i].y = (anchor_Position[i].y * rect.height);
                                    break;
                    }
            }
            
            mesh.vertices = vertices;  
    }
    
    // busca el índice del sprit en el archivo xml del atlast
    public int SearchIndexSprite(string nameSprite)
    {
            // The first entry whose name contains nameSprite wins. With no match it returns 0 and
            // leaves textureIndex unchanged, and UVs and size are not refreshed here.
            for(int i = 0; i<atlasMetadata.entries.Length;i++)
            { 
                    if(atlasMetadata.entries[i]._name.Contains(nameSprite))
                    {
                                textureIndex =i;
                                return textureIndex;
                    }
            }
            return 0;
    }   
}
