<%@ Page Language="C#" AutoEventWireup="true" Inherits="Common_ErrorPage_401" %>
<!DOCTYPE html>
<html><head><title>401</title></head><body><h1>401</h1></body></html>
